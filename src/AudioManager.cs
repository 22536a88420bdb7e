using UnityEngine;

/// <summary>
/// Holds the sound and music flags (0 or 1) that EventManager reads and writes. The menu music plays
/// from the start and is muted while IsMusic is 0.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource MenuMusic;
    public AudioSource ShopButton;

    public int IsSound;

    private int isMusic;

    public int IsMusic
    {
        get
        {
            return isMusic;
        }
        set
        {
            isMusic = value;
            MenuMusic.mute = (isMusic == 0);
        }
    }

    #region Singleton

    private static AudioManager instance;

    public static AudioManager Instance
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
        MenuMusic.Play();
    }

    public void PlayShopButton()
    {
        if (IsSound == 1)
        {
            ShopButton.Play();
        }
    }

    public void StopShopButton()
    {
        ShopButton.Stop();
    }
}
