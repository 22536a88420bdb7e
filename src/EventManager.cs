/*
 * Drives the main menu scene. On wake it registers itself as the singleton, shows orb and gold bar
 * counts, hides lock sprites for unlocked levels and restores the saved sound and music flags.
 * Button handlers move GameEvents.Instance.CurrentScreen between menu states, and each one acts
 * only when the current state matches, so a click on the wrong screen does nothing. Popups open by
 * fading the menu images out, fading a fader image to half alpha and scaling the panel up from
 * zero over 0.3 seconds. Closing reverses those tweens, and DisableComponent deactivates the
 * objects once the tween time has passed.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

using DG.Tweening;

public class EventManager : MonoBehaviour
{
    /// <summary>
    /// Values are indices into WorldLevels; NextWorld and PreviousWorld keep CurrentWorld within 0
    /// to 5, so WorldLevels must hold at least six pages.
    /// </summary>
    private enum CurWorld
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3,
        Five = 4,
        Six = 5
    }

    public GameObject MainScreen;
    public GameObject LevelSelectionScreen;
    /// <summary>
    /// Each element needs an Image component, whose alpha MenuFadeOut and MenuFadeIn tween while
    /// the object stays active.
    /// </summary>
    public GameObject[] MenuElements;
    /// <summary>
    /// Each element needs an Image component; OnClickMenuPlay fades these in and
    /// OnClickLevelSelectionMenu fades them out.
    /// </summary>
    public GameObject[] LevelSelectionElements;
    public GameObject SettingsFader;
    public GameObject SettingsScreen;
    public GameObject QuitFader;
    public GameObject QuitScreen;
    public GameObject UpgradeFader;
    public GameObject UpgradeScreen;
    public GameObject UpgradeSystem;
    public GameObject GoldBarShop;
    /// <summary>
    /// Entry i is hidden once level i is unlocked; see VisualFeedbackLevelLocked.
    /// </summary>
    public GameObject[] LockedSprites;

	/// <summary>
	/// Scratch values shared by every fade method, reassigned before each use, so they carry
	/// nothing meaningful between calls.
	/// </summary>
	private Color TheColor;
	private Image TheImage;

    /// <summary>
    /// Remembers which shop tab was last open, so OnClickShop picks the matching screen state;
    /// Awake starts on the upgrade tab.
    /// </summary>
    private bool IsInsideUpgradeSystem;
    private bool IsInsideGoldBarShop;

    /// <summary>
    /// Two-element arrays indexed by the 0 or 1 flag: the entry at the flag's index is shown and
    /// the other is hidden.
    /// </summary>
    public GameObject[] SoundToggle;
    public GameObject[] MusicToggle;

    public Text OrbsText;
    public Text GoldBarsText;

    /// <summary>
    /// Index into WorldLevels of the page now centred on screen.
    /// </summary>
    private int CurrentWorld;
    public RectTransform[] WorldLevels;

    /// <summary>
    /// Read once in Awake from InAppData; nothing in this class refreshes it later.
    /// </summary>
    private int LevelCompleted;

    #region Singleton

    /// <summary>
    /// Assigned in Awake, so it is null before that and refers to the most recently awoken
    /// instance.
    /// </summary>
    private static EventManager instance;

    public static EventManager Instance
    {
        get
        {
            return instance;
        }
    }

    #endregion

    /// <summary>
    /// Hides sprites from index 0 up to LevelCompleted and stops at the first larger index. With
    /// LevelCompleted 2, sprites 0, 1 and 2 are hidden; a negative value hides none. Sprites are
    /// never re-enabled here.
    /// </summary>
    private void VisualFeedbackLevelLocked()
    {
        for (int i = 0; i < LockedSprites.Length; i++)
        {
            if (i <= LevelCompleted)
            {
                LockedSprites[i].SetActive(false);
            }
            else
            {
                break;
            }
        }
    }

    public void ShowRewardBasedVideo()
    {
        Google_PlayGameServices_AdMob.Instance.ShowRewardedVideo();
    }

    /// <summary>
    /// Public so other code can refresh the labels after the counts change.
    /// </summary>
    public void UpdateCurrency()
    {
        OrbsText.text = InAppData.Instance.GetOrbs().ToString();
        GoldBarsText.text = InAppData.Instance.GetGoldBars().ToString();
    }

    /// <summary>
    /// The instance is set first, and LevelCompleted is read before the lock sprites are updated,
    /// because VisualFeedbackLevelLocked depends on it.
    /// </summary>
    private void Awake() 
    {
        instance = this;
        UpdateCurrency();
        LevelCompleted = InAppData.Instance.GetLevelCompleted();
        VisualFeedbackLevelLocked();

        CurrentWorld = (int)(CurWorld.One);

        // Both keys must exist; if either is missing, both flags are reset to 1 and saved.
        if (PlayerPrefs.HasKey("Music") && PlayerPrefs.HasKey("Sound"))
        {
            AudioManager.Instance.IsMusic = PlayerPrefs.GetInt("Music");
            AudioManager.Instance.IsSound = PlayerPrefs.GetInt("Sound");
        }
        else
        {
            AudioManager.Instance.IsMusic = 1;
            AudioManager.Instance.IsSound = 1;

            PlayerPrefs.SetInt("Music", AudioManager.Instance.IsMusic);
            PlayerPrefs.SetInt("Sound", AudioManager.Instance.IsSound);
        }

        // The flag is used directly as an index, so this relies on the saved values being 0 or 1.
        SoundToggle[(AudioManager.Instance.IsSound)].SetActive(true);
        // Picks the other entry: a flag of 0 gives 1, and any other value gives 0.
        SoundToggle[AudioManager.Instance.IsSound == 0 ? 1 : 0].SetActive(false);

        MusicToggle[(AudioManager.Instance.IsMusic)].SetActive(true);
        MusicToggle[AudioManager.Instance.IsMusic == 0 ? 1 : 0].SetActive(false);

        IsInsideUpgradeSystem = true;
        IsInsideGoldBarShop = false;
    }

    public void OnClickAchievements()
    {
        Google_PlayGameServices_AdMob.Instance.ShowAchievements();
    }

    public void OnClickLeaderboard()
    {
        Google_PlayGameServices_AdMob.Instance.ShowLeaderboards();
    }

    /// <summary>
    /// Flips 0 and 1, swaps the visible icon and saves at once, so Awake restores the choice on the
    /// next launch.
    /// </summary>
    public void ToggleSound()
    {
        AudioManager.Instance.IsSound = (AudioManager.Instance.IsSound == 0) ? 1 : 0;
        SoundToggle[(AudioManager.Instance.IsSound)].SetActive(true);
        SoundToggle[AudioManager.Instance.IsSound == 0 ? 1 : 0].SetActive(false);

        PlayerPrefs.SetInt("Sound", AudioManager.Instance.IsSound);
    }
    
    public void ToggleMusic()
    {
        AudioManager.Instance.IsMusic = (AudioManager.Instance.IsMusic == 0) ? 1 : 0;
        MusicToggle[(AudioManager.Instance.IsMusic)].SetActive(true);
        MusicToggle[AudioManager.Instance.IsMusic == 0 ? 1 : 0].SetActive(false);

        PlayerPrefs.SetInt("Music", AudioManager.Instance.IsMusic);
    }

    /// <summary>
    /// Example with CurrentWorld 2: page 2 slides to -550, page 3 is placed at +550, activated and
    /// slid to 0, page 2 is disabled after 0.3 seconds, and CurrentWorld becomes 3. The switch
    /// amounts to adding one.
    /// </summary>
    public void NextWorld()
    {
        if (CurrentWorld < (int)CurWorld.Six)
        {
            WorldLevels[CurrentWorld].DOLocalMoveX(-550.0f, 0.3f);

            WorldLevels[CurrentWorld + 1].localPosition = new Vector3(550.0f, 0, 0);
            WorldLevels[CurrentWorld + 1].transform.gameObject.SetActive(true);
            WorldLevels[CurrentWorld + 1].DOLocalMoveX(0.0f, 0.3f);

            // DisableComponent checks CurrentWorld only after its wait, by which time the switch
            // below has already advanced it.
            StartCoroutine("DisableComponent", WorldLevels[CurrentWorld].transform.gameObject);

            switch(CurrentWorld)
            {
                case (int)CurWorld.One: { CurrentWorld = (int)CurWorld.Two; break; }
                case (int)CurWorld.Two: { CurrentWorld = (int)CurWorld.Three; break; }
                case (int)CurWorld.Three: { CurrentWorld = (int)CurWorld.Four; break; }
                case (int)CurWorld.Four: { CurrentWorld = (int)CurWorld.Five; break; }
                case (int)CurWorld.Five: { CurrentWorld = (int)CurWorld.Six; break; }
                default: { break; }
            }
        }
    }

    /// <summary>
    /// Mirror of NextWorld: the current page leaves to +550 and the previous page enters from -550;
    /// the guard stops at world One.
    /// </summary>
    public void PreviousWorld()
    {
        if (CurrentWorld > (int)CurWorld.One)
        {
            WorldLevels[CurrentWorld].DOLocalMoveX(550.0f, 0.3f);

            WorldLevels[CurrentWorld - 1].localPosition = new Vector3(-550.0f, 0, 0);
            WorldLevels[CurrentWorld - 1].transform.gameObject.SetActive(true);
            WorldLevels[CurrentWorld - 1].DOLocalMoveX(0.0f, 0.3f);

            StartCoroutine("DisableComponent", WorldLevels[CurrentWorld].transform.gameObject);

            switch (CurrentWorld)
            {
                case (int)CurWorld.Six: { CurrentWorld = (int)CurWorld.Five; break; }
                case (int)CurWorld.Five: { CurrentWorld = (int)CurWorld.Four; break; }
                case (int)CurWorld.Four: { CurrentWorld = (int)CurWorld.Three; break; }
                case (int)CurWorld.Three: { CurrentWorld = (int)CurWorld.Two; break; }
                case (int)CurWorld.Two: { CurrentWorld = (int)CurWorld.One; break; }
                default: { break; }
            }
        }
    }

    /// <summary>
    /// The state is changed before the tweens start, so repeated clicks fail the guard while the
    /// popup animates.
    /// </summary>
    public void OnClickQuit()
    {
        if(GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreenState.MenuMain)
        {
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreenState.MenuExitScreen;

            MenuFadeOut();
            // The fader's alpha is forced to 0 before activation, so it fades from clear up to 0.5
            // instead of appearing at its stored alpha.
            TheImage = QuitFader.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 0.0f;
            TheImage.color = TheColor;

            // Scale is set to zero before SetActive, so the panel never shows a full-size frame
            // before the tween.
            QuitScreen.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);

            QuitFader.SetActive(true);
            QuitScreen.SetActive(true);

            TheColor.a = 0.5f;
            TheImage.DOColor(TheColor, 0.3f);

            QuitScreen.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.3f);
        }
    }

    public void OnClickSettings()
    {
        if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreenState.MenuMain)
        {
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreenState.MenuSettingsScreen;

            MenuFadeOut();

            TheImage = SettingsFader.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 0.0f;
            TheImage.color = TheColor;

            SettingsScreen.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);

            SettingsFader.SetActive(true);
            SettingsScreen.SetActive(true);

            TheColor.a = 0.5f;
            TheImage.DOColor(TheColor, 0.3f);

            SettingsScreen.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.3f);
        }
    }

    public void OnClickQuitYes()
    {
        // Application.Quit is ignored when running inside the Unity editor.
        Application.Quit();
    }

    /// <summary>
    /// The fader tweens from its current alpha down to 0; the objects stay active until
    /// DisableComponent runs.
    /// </summary>
    public void OnClickQuitNo()
    {
        if(GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreenState.MenuExitScreen)
        {
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreenState.MenuMain;

            MenuFadeIn();
            TheImage = QuitFader.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 0.0f;

            QuitScreen.transform.DOScale(new Vector3(0.0f, 0.0f, 1.0f), 0.3f);
            TheImage.DOColor(TheColor, 0.3f);

            // Each coroutine waits 0.3 seconds, the same as the tweens. These objects are not
            // world pages, so the check in DisableComponent lets them be disabled.
            StartCoroutine("DisableComponent", QuitFader);
            StartCoroutine("DisableComponent", QuitScreen);
        }
    }

    public void OnClickSettingsCross()
    {
        if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreenState.MenuSettingsScreen)
        {
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreenState.MenuMain;

            MenuFadeIn();

            TheImage = SettingsFader.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 0.0f;

            SettingsScreen.transform.DOScale(new Vector3(0.0f, 0.0f, 1.0f), 0.3f);
            TheImage.DOColor(TheColor, 0.3f);

            StartCoroutine("DisableComponent", SettingsFader);
            StartCoroutine("DisableComponent", SettingsScreen);
        }
    }
    
    /// <summary>
    /// Unlike the popups, this does not fade the main menu out; each level select image starts
    /// transparent and fades to full alpha.
    /// </summary>
    public void OnClickMenuPlay()
    {
        if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreenState.MenuMain)
        {
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreenState.MenuLevelSelectionScreen;

            foreach (GameObject element in LevelSelectionElements)
            {
                TheImage = element.transform.GetComponent<Image>();
				TheColor = TheImage.color;
				TheColor.a = 0.0f;
				TheImage.color = TheColor;
				TheColor.a = 1.0f;
				TheImage.DOColor(TheColor, 0.3f);
			}

			TheImage = LevelSelectionScreen.transform.GetComponent<Image>();
			TheColor = TheImage.color;
			TheColor.a = 0.0f;
			TheImage.color = TheColor;

            LevelSelectionScreen.SetActive(true);

			TheColor.a = 1.0f;
			TheImage.DOColor(TheColor, 0.3f);
		}
	}

    /// <summary>
    /// Only LevelSelectionScreen is deactivated; the LevelSelectionElements are just tweened to
    /// alpha 0.
    /// </summary>
    public void OnClickLevelSelectionMenu()
    {
        if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreenState.MenuLevelSelectionScreen)
        {
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreenState.MenuMain;

            foreach (GameObject element in LevelSelectionElements)
            {
                TheImage = element.transform.GetComponent<Image>();
                TheColor = TheImage.color;
                TheColor.a = 0.0f;
                TheImage.DOColor(TheColor, 0.3f);
            }

            TheImage = LevelSelectionScreen.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 0.0f;
            TheImage.DOColor(TheColor, 0.3f);

            StartCoroutine("DisableComponent", LevelSelectionScreen);
        }
    }

    /// <summary>
    /// The shop state follows the remembered tab. If both flags were false, neither branch would
    /// run and the state would stay MenuMain.
    /// </summary>
    public void OnClickShop()
    {
        if(GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreenState.MenuMain)
        {
            if (IsInsideUpgradeSystem) { GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreenState.MenuShopScreen; }
            else if (IsInsideGoldBarShop) { GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreenState.MenuGoldBarShopScreen; }

            AudioManager.Instance.PlayShopButton();

            MenuFadeOut();

            TheImage = UpgradeFader.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 0.0f;
            TheImage.color = TheColor;

            UpgradeScreen.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);

            UpgradeFader.SetActive(true);
            UpgradeScreen.SetActive(true);

            TheColor.a = 0.5f;
            TheImage.DOColor(TheColor, 0.3f);

            UpgradeScreen.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.3f);
        }
    }

    /// <summary>
    /// Accepts either shop tab's state, since both share the same popup.
    /// </summary>
    public void OnClickShopBack()
    {
        if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreenState.MenuShopScreen || GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreenState.MenuGoldBarShopScreen)
        {
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreenState.MenuMain;

            // Pairs with PlayShopButton in OnClickShop.
            AudioManager.Instance.StopShopButton();

            MenuFadeIn();
            TheImage = UpgradeFader.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 0.0f;

            UpgradeScreen.transform.DOScale(new Vector3(0.0f, 0.0f, 1.0f), 0.3f);
            TheImage.DOColor(TheColor, 0.3f);

            StartCoroutine("DisableComponent", UpgradeFader);
            StartCoroutine("DisableComponent", UpgradeScreen);
        }
    }

    /// <summary>
    /// Switches tabs inside the open shop; the updated flags make the next OnClickShop reopen this
    /// tab.
    /// </summary>
    public void OnClickUpgradeSystem()
    {
        if(GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreenState.MenuGoldBarShopScreen)
        {
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreenState.MenuShopScreen;
            OpenUpgradeSystem();
        }
    }

    public void OnClickBuyGoldBars()
    {
        if(GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreenState.MenuShopScreen)
        {
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreenState.MenuGoldBarShopScreen;
            OpenGoldBarShop();
        }
    }

    /// <summary>
    /// OpenUpgradeSystem and OpenGoldBarShop keep exactly one flag true and exactly one panel
    /// active.
    /// </summary>
    private void OpenUpgradeSystem()
    {
        IsInsideUpgradeSystem = true;
        IsInsideGoldBarShop = false;

        UpgradeSystem.SetActive(true);
        GoldBarShop.SetActive(false);
    }
    private void OpenGoldBarShop()
    {
        IsInsideUpgradeSystem = false;
        IsInsideGoldBarShop = true;

        UpgradeSystem.SetActive(false);
        GoldBarShop.SetActive(true);
    }

    /// <summary>
    /// Started by its string name, so renaming this method makes every StartCoroutine call here
    /// stop finding it.
    /// </summary>
    private IEnumerator DisableComponent(GameObject go)
    {
        yield return new WaitForSeconds(0.3f);
        // A world shown again during the wait, as by NextWorld then PreviousWorld, stays active.
        if (go != WorldLevels[CurrentWorld].transform.gameObject)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Tweens alpha only; the elements remain active and still exist while transparent.
    /// </summary>
    private void MenuFadeOut()
    {
        foreach (GameObject element in MenuElements)
        {
            TheImage = element.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 0.0f;
            TheImage.DOColor(TheColor, 0.3f);
        }
    }

    private void MenuFadeIn()
    {
        foreach (GameObject element in MenuElements)
        {
            TheImage = element.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 1.0f;
            TheImage.DOColor(TheColor, 0.3f);
        }
    }

    /// <summary>
    /// Allows any completed level plus the next one: with LevelCompleted 4, levels up to 5 load.
    /// GameEvents maps the level number to a scene build index.
    /// </summary>
    public void OnClickLoadLevel(int LevelNumber)
    {
        if(LevelNumber <= LevelCompleted + 1)
        {
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreenState.InGame;
            LoadingScreenManager.LoadScene(GameEvents.Instance.GetBuildIndex(LevelNumber));
        }
    }
}
