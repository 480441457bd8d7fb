/*
 * Provider backed by Unity Advertisements, using the placement ids below. Showing returns silently
 * when not ready. While an ad is showing, both readiness checks report false.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class UnityAds : AdsProviderBase
{
    private const string RewardedVideoId = "rewardedVideo";
    private const string VideoId = "video";

    public UnityAds() { }

    public override void ShowVideoAd()
    {
        if (!IsVideoAdReady())
            return;

        IsBeingShown = true;
        ShowOptions myShowOptions = new ShowOptions
        {
            resultCallback = HandleShowResult
        };
        Advertisement.Show(VideoId, myShowOptions);
    }

    public override bool IsRewardedVideoAdReady()
    {
        return Advertisement.IsReady(RewardedVideoId) && !IsBeingShown;
    }

    public override bool IsVideoAdReady()
    {
        return Advertisement.IsReady(VideoId) && !IsBeingShown;
    }

    /// <summary>
    /// Only a finished ad runs the completion callback. Clearing it afterwards for every result
    /// keeps a skipped or failed ad's callback from carrying over to the next ad.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        IsBeingShown = false;

        switch (result)
        {
            case ShowResult.Finished:
                OnFinalizeAd();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }

        FinalizeAd = null;
    }
}
