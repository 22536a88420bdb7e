using UnityEngine;

/// <summary>
/// Keeps which screen the game is on. EventManager opens each overlay only from the state it
/// expects.
/// </summary>
public class GameEvents : MonoBehaviour
{
    public enum CurScreenState
    {
        MenuMain = 0,
        MenuExitScreen = 1,
        MenuSettingsScreen = 2,
        MenuLevelSelectionScreen = 3,
        MenuShopScreen = 4,
        MenuGoldBarShopScreen = 5,
        InGame = 6
    }

    public int CurrentScreen;

    #region Singleton

    private static GameEvents instance;

    public static GameEvents Instance
    {
        get
        {
            return instance;
        }
    }

    #endregion

    private void Awake()
    {
        instance = this;
        CurrentScreen = (int)CurScreenState.MenuMain;
    }

    /// <summary>
    /// The levels follow the main menu (0) and loading screen (1) scenes in build order, so level 1
    /// is build index 2.
    /// </summary>
    public int GetBuildIndex(int LevelNumber)
    {
        return LevelNumber + 1;
    }
}
