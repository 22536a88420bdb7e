// Stand-in for the game's wrapper of the Google Play Games services (sign-in, achievements,
// leaderboards) and AdMob (rewarded video). Those services are not rebuilt here: each call only says
// what was asked for, and as no ad is served, no reward is given.
using System;
using UnityEngine;

public class Google_PlayGameServices_AdMob : MonoBehaviour
{
    #region Singleton

    private static Google_PlayGameServices_AdMob instance;

    public static Google_PlayGameServices_AdMob Instance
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

    public void ShowAchievements()
    {
        Console.WriteLine("Play Games stand-in: the achievements were asked for.");
    }

    public void ShowLeaderboards()
    {
        Console.WriteLine("Play Games stand-in: the leaderboards were asked for.");
    }

    public void ShowRewardedVideo()
    {
        Console.WriteLine("AdMob stand-in: a rewarded video was asked for; no ad is served here, so no reward is given.");
    }
}
