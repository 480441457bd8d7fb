/*
 * Decides when a video ad may be shown. Both conditions must hold: more than 3 minutes since the
 * last reset, and at least 2 counted games. The count starts at 1, so one IncreaseGamesCount call
 * is enough.
 */
using UnityEngine;
using System;

public class AdsController
{
    private const int MandatoryGamesCount = 2;

    public static AdsController Instance = new AdsController();

    private TimeSpan TimeElapsed;
    private TimeSpan TimeLimit = new TimeSpan(0, 3, 0);
    private DateTime FirstDateTime;

    private int GamesCount;

    private AdsController()
    {
        GamesCount = 1;
        FirstDateTime = DateTime.Now;
    }

    public void Initialize()
    {
        GamesCount = 1;
        FirstDateTime = DateTime.Now;
    }

    public bool IsItTimeToShowAd()
    {
        TimeElapsed = DateTime.Now.Subtract(FirstDateTime);

        return TimeSpan.Compare(TimeElapsed, TimeLimit) > 0 && GamesCount >= MandatoryGamesCount;
    }

    public void IncreaseGamesCount()
    {
        GamesCount++;
    }

    /// <summary>
    /// Resets the timer and the count before asking for the ad, so the next ad needs another full
    /// interval, even if this one was not ready.
    /// </summary>
    public void ShowVideoAdIfTimeToShow(Action action)
    {
        if (IsItTimeToShowAd())
        {
            FirstDateTime = DateTime.Now;
            GamesCount = 1;

            AdsManager.Instance.ShowVideoAd(action);
        }
    }
}
