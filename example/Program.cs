/*
 * Runs the main menu from the console. MenuScene.Build wires the manager singletons and an
 * EventManager to named objects, and Print shows the screen state and the active objects. The loop
 * turns each input line into a call of an EventManager method, followed by twenty frames. The
 * Objects list is shared state: Make fills it, Print reads it and Build clears it. Build must come
 * first, because Print reads the GameEvents and AudioManager singletons that their Awake methods
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Unity isn't here, so this does the engine's part for the main menu scene: it builds the scene,
// then calls the EventManager method named on each line of standard input, as a button would.
EventManager menu = MenuScene.Build();
MenuScene.Print(menu);
for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
{
    Console.WriteLine("> " + line);
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // DeclaredOnly limits the lookup to methods written on EventManager itself, so inherited ones
    // such as StartCoroutine or GetComponent can't be called. A blank line has no words and gets
    // the not-found message.
    MethodInfo method = words.Length == 0 ? null : typeof(EventManager).GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
    if (method == null || method.GetParameters().Length != words.Length - 1)
    {
        Console.WriteLine("No such method: " + line);
        continue;
    }
    // Every word after the method name is parsed as an int, so "OnClickLoadLevel 3" calls
    // OnClickLoadLevel(3).
    method.Invoke(menu, words.Skip(1).Select(word => (object)int.Parse(word)).ToArray());
    // Frames run after the call so that any tweens and waits it started finish before the state is
    // printed.
    MenuScene.RunFrames();
    MenuScene.Print(menu);
}

/// <summary>
/// The main menu scene: the managers and the menu's objects, handed to EventManager before its
/// Awake runs.
/// </summary>
public static class MenuScene
{
    private static readonly List<GameObject> Objects = new List<GameObject>();

    public static EventManager Build()
    {
        Objects.Clear();
        GameObject managers = new GameObject("Managers");
        // The object stays inactive while its components are added, so no Awake runs until
        // SetActive(true). AudioManager's Awake plays MenuMusic, which must be assigned by then.
        managers.SetActive(false);
        managers.AddComponent<GameEvents>();
        managers.AddComponent<InAppData>();
        AudioManager audio = managers.AddComponent<AudioManager>();
        audio.MenuMusic = managers.AddComponent<AudioSource>();
        audio.ShopButton = managers.AddComponent<AudioSource>();
        managers.AddComponent<Google_PlayGameServices_AdMob>();
        managers.SetActive(true);

        GameObject scene = new GameObject("Menu");
        // EventManager's Awake likewise waits until every field below is set, and the manager
        // singletons above are already awake by then.
        scene.SetActive(false);
        EventManager menu = scene.AddComponent<EventManager>();
        menu.MainScreen = Make("MainScreen");
        menu.MenuElements = Row("MenuElement", 3, 1.0f);
        menu.LevelSelectionScreen = Make("LevelSelectionScreen", false, 1.0f);
        menu.LevelSelectionElements = Row("LevelSelectionElement", 3, 0.0f);
        menu.SettingsFader = Make("SettingsFader", false, 0.5f);
        menu.SettingsScreen = Make("SettingsScreen", false);
        menu.QuitFader = Make("QuitFader", false, 0.5f);
        menu.QuitScreen = Make("QuitScreen", false);
        menu.UpgradeFader = Make("UpgradeFader", false, 0.5f);
        menu.UpgradeScreen = Make("UpgradeScreen", false);
        menu.UpgradeSystem = Make("UpgradeSystem");
        menu.GoldBarShop = Make("GoldBarShop", false);
        menu.LockedSprites = Row("LockedLevel", 5);
        // Index 0 is the Off object and index 1 the On object.
        menu.SoundToggle = new[] { Make("SoundOff"), Make("SoundOn") };
        menu.MusicToggle = new[] { Make("MusicOff"), Make("MusicOn") };
        menu.OrbsText = new GameObject("OrbsText").AddComponent<Text>();
        menu.GoldBarsText = new GameObject("GoldBarsText").AddComponent<Text>();
        // Only World1 starts active. AddComponent<RectTransform> replaces the object's default
        // Transform, so its transform is the returned RectTransform.
        menu.WorldLevels = Enumerable.Range(1, 6).Select(i => Make("World" + i, i == 1).AddComponent<RectTransform>()).ToArray();
        scene.SetActive(true);
        return menu;
    }

    /// <summary>A little more than the 0.3 s that the menu's tweens and waits last.</summary>
    public static void RunFrames()
    {
        // Twenty frames of 1/60 s move Engine.Time on by about 0.333 s.
        for (int i = 0; i < 20; i++) { Engine.Step(1.0f / 60.0f); }
    }

    public static void Print(EventManager menu)
    {
        Console.WriteLine("Screen {0} | Orbs {1} | Gold bars {2} | music {3} | shop sound {4}", (GameEvents.CurScreenState)GameEvents.Instance.CurrentScreen,
            menu.OrbsText.text, menu.GoldBarsText.text, AudioManager.Instance.MenuMusic.mute ? "muted" : "playing", AudioManager.Instance.ShopButton.isPlaying ? "playing" : "stopped");
        foreach (GameObject shown in Objects.Where(o => o.activeSelf))
        {
            Image image = shown.GetComponent<Image>();
            Vector3 scale = shown.transform.localScale;
            Console.WriteLine("  {0}{1} scale {2:0.##}x{3:0.##} x {4:0.##}", shown.name, image == null ? "" : " alpha " + image.color.a.ToString("0.##"), scale.x, scale.y, shown.transform.localPosition.x);
        }
    }

    private static GameObject Make(string name, bool active = true, float? alpha = null)
    {
        GameObject made = new GameObject(name);
        made.SetActive(active);
        if (alpha != null) { made.AddComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, alpha.Value); }
        Objects.Add(made);
        return made;
    }

    private static GameObject[] Row(string name, int count, float? alpha = null)
    {
        return Enumerable.Range(1, count).Select(i => Make(name + i, true, alpha)).ToArray();
    }
}
