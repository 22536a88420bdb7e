using UnityEngine;

/// <summary>
/// The player's saved orbs, gold bars and last completed level, 0 when nothing is saved.
/// </summary>
public class InAppData : MonoBehaviour
{
    #region Singleton

    private static InAppData instance;

    public static InAppData Instance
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
    }

    public int GetOrbs()
    {
        return PlayerPrefs.GetInt("Orbs");
    }

    public int GetGoldBars()
    {
        return PlayerPrefs.GetInt("GoldBars");
    }

    public int GetLevelCompleted()
    {
        return PlayerPrefs.GetInt("LevelCompleted");
    }
}
