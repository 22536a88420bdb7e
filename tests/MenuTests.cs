/*
 * xUnit tests build the menu scene over a PlayerPrefs file the test writes, then call EventManager
 * methods as button presses. Frames run after each press so tweens and waits settle before the
 * checks. The checks cover screen state, visibility, alpha, scale, position, audio flags and saved
 * values. Start must run before any press in a test, because the singletons the helpers read are
 * the ones its Build sets.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The singletons, PlayerPrefs and Engine time are shared, so the tests of this one class run one at
// a time, each on a PlayerPrefs file of its own.
public class MenuTests
{
    /// <summary>
    /// A single temp file serves the whole class; each Start overwrites it, so every test begins
    /// from exactly its own prefs text.
    /// </summary>
    private static readonly string prefsPath = Path.GetTempFileName();

    private static EventManager Start(string prefs)
    {
        PlayerPrefs.Path = prefsPath;
        File.WriteAllText(PlayerPrefs.Path, prefs);
        // The path and contents are set before Build, so the Awake calls during Build read this
        // test's values.
        return MenuScene.Build();
    }

    private static void Press(Action button)
    {
        button();
        // Running frames lets tweens and WaitForSeconds waits finish, so the asserts see end
        // values rather than values midway through.
        MenuScene.RunFrames();
    }

    /// <summary>
    /// The cast makes failing asserts show state names instead of numbers.
    /// </summary>
    private static GameEvents.CurScreenState Screen { get { return (GameEvents.CurScreenState)GameEvents.Instance.CurrentScreen; } }

    private static float Alpha(GameObject shown) { return shown.GetComponent<Image>().color.a; }

    private static void AssertOverlay(EventManager menu, GameObject fader, GameObject screen, bool open)
    {
        Assert.Equal(open, fader.activeSelf);
        Assert.Equal(open, screen.activeSelf);
        // Exact float comparison works because the tweens land exactly on their end value, e.g.
        // fader alpha 0.5 when open and 0 when closed.
        Assert.Equal(open ? 0.5f : 0.0f, Alpha(fader));
        Assert.Equal(open ? 1.0f : 0.0f, screen.transform.localScale.x);
        // While an overlay is open, the test expects the main menu elements faded to alpha 0; when
        // it is closed, back to 1.
        Assert.All(menu.MenuElements, element => Assert.Equal(open ? 0.0f : 1.0f, Alpha(element)));
    }

    [Fact]
    public void MenuStartShowsSavedCurrencyLocksAndFlags()
    {
        // LevelCompleted=2 is expected to unlock the first three levels, so only the last two of
        // the five lock sprites show. Music=0 shows the Off icon and mutes the music, while
        // Sound=1 shows the On icon.
        EventManager menu = Start("Orbs=120\nGoldBars=7\nLevelCompleted=2\nMusic=0\nSound=1");
        Assert.Equal("120", menu.OrbsText.text);
        Assert.Equal("7", menu.GoldBarsText.text);
        Assert.Equal(new[] { false, false, false, true, true }, Array.ConvertAll(menu.LockedSprites, sprite => sprite.activeSelf));
        Assert.True(menu.SoundToggle[1].activeSelf && !menu.SoundToggle[0].activeSelf);
        Assert.True(menu.MusicToggle[0].activeSelf && !menu.MusicToggle[1].activeSelf);
        Assert.True(AudioManager.Instance.MenuMusic.mute);
        Assert.Equal(GameEvents.CurScreenState.MenuMain, Screen);
    }

    [Theory]
    [InlineData("")]
    [InlineData("Music=1")]
    public void SettingsDefaultToOnAndAreSavedUnlessBothAreSaved(string prefs)
    {
        Start(prefs);
        Assert.Equal(1, AudioManager.Instance.IsSound);
        Assert.Equal(1, AudioManager.Instance.IsMusic);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
    }

    [Fact]
    public void ToggleSoundFlipsShowsAndSurvivesRestart()
    {
        EventManager menu = Start("");
        Press(menu.ToggleSound);
        Assert.True(menu.SoundToggle[0].activeSelf && !menu.SoundToggle[1].activeSelf);
        // Rebuilding re-runs every Awake on the same file, so this checks that the toggle was
        // saved, not just shown.
        menu = MenuScene.Build();
        Assert.Equal(0, AudioManager.Instance.IsSound);
        Assert.True(menu.SoundToggle[0].activeSelf && !menu.SoundToggle[1].activeSelf);
    }

    [Fact]
    public void ToggleMusicMutesAndPlaysAgainAndSurvivesRestart()
    {
        EventManager menu = Start("");
        Press(menu.ToggleMusic);
        Assert.True(menu.MusicToggle[0].activeSelf && !menu.MusicToggle[1].activeSelf);
        Assert.True(AudioManager.Instance.MenuMusic.mute);
        menu = MenuScene.Build();
        Assert.Equal(0, AudioManager.Instance.IsMusic);
        Press(menu.ToggleMusic);
        Assert.False(AudioManager.Instance.MenuMusic.mute);
        // Muting doesn't stop the source, so once unmuted it is still playing from Awake's Play
        // call.
        Assert.True(AudioManager.Instance.MenuMusic.isPlaying);
    }

    [Fact]
    public void LevelSelectionFadesInAndOut()
    {
        EventManager menu = Start("");
        Press(menu.OnClickMenuPlay);
        Assert.Equal(GameEvents.CurScreenState.MenuLevelSelectionScreen, Screen);
        Assert.True(menu.LevelSelectionScreen.activeSelf);
        Assert.Equal(1.0f, Alpha(menu.LevelSelectionScreen));
        Assert.All(menu.LevelSelectionElements, element => Assert.Equal(1.0f, Alpha(element)));

        Press(menu.OnClickLevelSelectionMenu);
        Assert.Equal(GameEvents.CurScreenState.MenuMain, Screen);
        Assert.False(menu.LevelSelectionScreen.activeSelf);
        Assert.Equal(0.0f, Alpha(menu.LevelSelectionScreen));
        // The elements stay active and are only faded to alpha 0.
        Assert.All(menu.LevelSelectionElements, element => Assert.True(element.activeSelf && Alpha(element) == 0.0f));
    }

    [Fact]
    public void WorldsSlideAndStopAtOneAndSix()
    {
        EventManager menu = Start("");
        // At world 1, PreviousWorld is expected to leave everything in place.
        Press(menu.PreviousWorld);
        Assert.True(menu.WorldLevels[0].gameObject.activeSelf);
        Assert.Equal(0.0f, menu.WorldLevels[0].localPosition.x);

        Press(menu.NextWorld);
        Assert.False(menu.WorldLevels[0].gameObject.activeSelf);
        // The world being left slides to -550 and is hidden, while the new one rests at 0.
        Assert.Equal(-550.0f, menu.WorldLevels[0].localPosition.x);
        Assert.True(menu.WorldLevels[1].gameObject.activeSelf);
        Assert.Equal(0.0f, menu.WorldLevels[1].localPosition.x);

        // From world 2, four presses reach world 6 and the fifth checks that it stops there.
        for (int i = 0; i < 5; i++) { Press(menu.NextWorld); }
        Assert.True(menu.WorldLevels[5].gameObject.activeSelf);
        Assert.Equal(0.0f, menu.WorldLevels[5].localPosition.x);

        Press(menu.PreviousWorld);
        Assert.False(menu.WorldLevels[5].gameObject.activeSelf);
        // Going back slides the world being left the other way, to +550.
        Assert.Equal(550.0f, menu.WorldLevels[5].localPosition.x);
        Assert.True(menu.WorldLevels[4].gameObject.activeSelf);
        Assert.Equal(0.0f, menu.WorldLevels[4].localPosition.x);
    }

    [Fact]
    public void LoadLevelOpensUpToOnePastTheLastCompleted()
    {
        EventManager menu = Start("LevelCompleted=2");
        // LoadedBuildIndex is static and keeps its value across tests, so it is reset to tell
        // whether this test loaded anything.
        SceneManager.LoadedBuildIndex = -1;
        // Level 4 is two past the last completed level, so the test expects no load and no change
        // of screen. It is called without frames, so the outcome is expected at once.
        menu.OnClickLoadLevel(4);
        Assert.Equal(GameEvents.CurScreenState.MenuMain, Screen);
        Assert.Equal(-1, SceneManager.LoadedBuildIndex);

        menu.OnClickLoadLevel(3);
        Assert.Equal(GameEvents.CurScreenState.InGame, Screen);
        // Level 3 maps through GetBuildIndex to 3 + 1 = 4.
        Assert.Equal(4, SceneManager.LoadedBuildIndex);
    }

    [Fact]
    public void SettingsOpenAndClose()
    {
        EventManager menu = Start("");
        Press(menu.OnClickSettings);
        Assert.Equal(GameEvents.CurScreenState.MenuSettingsScreen, Screen);
        AssertOverlay(menu, menu.SettingsFader, menu.SettingsScreen, true);

        Press(menu.OnClickSettingsCross);
        Assert.Equal(GameEvents.CurScreenState.MenuMain, Screen);
        AssertOverlay(menu, menu.SettingsFader, menu.SettingsScreen, false);
    }

    [Fact]
    public void QuitDialogOpensAndCloses()
    {
        EventManager menu = Start("");
        Press(menu.OnClickQuit);
        Assert.Equal(GameEvents.CurScreenState.MenuExitScreen, Screen);
        AssertOverlay(menu, menu.QuitFader, menu.QuitScreen, true);

        Press(menu.OnClickQuitNo);
        Assert.Equal(GameEvents.CurScreenState.MenuMain, Screen);
        AssertOverlay(menu, menu.QuitFader, menu.QuitScreen, false);
    }

    [Fact]
    public void ShopSwitchesViewsClosesAndReopensOnTheLastView()
    {
        EventManager menu = Start("");
        Press(menu.OnClickShop);
        Assert.Equal(GameEvents.CurScreenState.MenuShopScreen, Screen);
        // With nothing saved, Sound defaults to 1, so the shop sound plays.
        Assert.True(AudioManager.Instance.ShopButton.isPlaying);
        AssertOverlay(menu, menu.UpgradeFader, menu.UpgradeScreen, true);

        Press(menu.OnClickBuyGoldBars);
        Assert.Equal(GameEvents.CurScreenState.MenuGoldBarShopScreen, Screen);
        Assert.True(menu.GoldBarShop.activeSelf && !menu.UpgradeSystem.activeSelf);

        Press(menu.OnClickShopBack);
        Assert.Equal(GameEvents.CurScreenState.MenuMain, Screen);
        Assert.False(AudioManager.Instance.ShopButton.isPlaying);
        AssertOverlay(menu, menu.UpgradeFader, menu.UpgradeScreen, false);

        // Reopening the shop is expected to land on the gold bar view it was closed on.
        Press(menu.OnClickShop);
        Assert.Equal(GameEvents.CurScreenState.MenuGoldBarShopScreen, Screen);
        Press(menu.OnClickUpgradeSystem);
        Assert.Equal(GameEvents.CurScreenState.MenuShopScreen, Screen);
        Assert.True(menu.UpgradeSystem.activeSelf && !menu.GoldBarShop.activeSelf);
    }

    [Fact]
    public void ShopSoundStaysSilentWithSoundOff()
    {
        // Both keys are saved, so the defaults don't overwrite Sound=0.
        EventManager menu = Start("Music=1\nSound=0");
        Press(menu.OnClickShop);
        Assert.False(AudioManager.Instance.ShopButton.isPlaying);
    }

    [Fact]
    public void UpdateCurrencyShowsWhatIsSavedNow()
    {
        EventManager menu = Start("Orbs=120\nGoldBars=7");
        // SetInt writes the file, and UpdateCurrency is expected to read it again rather than keep
        // the values from start.
        PlayerPrefs.SetInt("Orbs", 300);
        PlayerPrefs.SetInt("GoldBars", 9);
        menu.UpdateCurrency();
        Assert.Equal("300", menu.OrbsText.text);
        Assert.Equal("9", menu.GoldBarsText.text);
    }

    [Fact]
    public void PressesOutOfOrderDoNothing()
    {
        EventManager menu = Start("");
        // Each closing or switching press made from the main menu is expected to do nothing.
        Press(menu.OnClickQuitNo);
        Press(menu.OnClickSettingsCross);
        Press(menu.OnClickLevelSelectionMenu);
        Press(menu.OnClickShopBack);
        Press(menu.OnClickBuyGoldBars);
        Press(menu.OnClickUpgradeSystem);
        Assert.Equal(GameEvents.CurScreenState.MenuMain, Screen);
        Assert.False(menu.GoldBarShop.activeSelf);

        Press(menu.OnClickQuit);
        Press(menu.OnClickSettings);
        Press(menu.OnClickShop);
        Press(menu.OnClickMenuPlay);
        // Once the quit dialog is open, the other openers are expected to leave the state and
        // their screens untouched.
        Assert.Equal(GameEvents.CurScreenState.MenuExitScreen, Screen);
        Assert.False(menu.SettingsScreen.activeSelf || menu.UpgradeScreen.activeSelf || menu.LevelSelectionScreen.activeSelf);

        Press(menu.OnClickQuitNo);
        Press(menu.OnClickShop);
        Press(menu.OnClickUpgradeSystem);
        // After the dialog closes, the shop opens, and switching to the upgrade view keeps the
        // shop state.
        Assert.Equal(GameEvents.CurScreenState.MenuShopScreen, Screen);
    }
}
