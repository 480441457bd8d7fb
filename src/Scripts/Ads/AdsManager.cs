/*
 * Singleton that forwards ad calls to a provider object. The provider is created only in
 * Initialize, so Initialize must run before any other call.
 */
using UnityEngine;
using System;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    private AdsProviderBase AdsProvider;
    
    private event EventHandler FinalizeAd;

    private AdsManager() { }

    public void Initialize(AdsProvider adsProvider)
    {
        SetAdsProvider(adsProvider);
        AdsProvider.Initialize();
    }

    public void ShowVideoAd()
    {
        AdsProvider.ShowVideoAd();
    }

    /// <summary>
    /// The callback is attached only when an ad is ready, so nothing is left waiting when no ad can
    /// be shown.
    /// </summary>
    public void ShowVideoAd(Action action)
    {
        if (IsVideoAdReady())
            AdsProvider.FinalizeAd = action;
        ShowVideoAd();
    }

    public bool IsRewardedVideoAdReady()
    {
        return AdsProvider.IsRewardedVideoAdReady();
    }

    public bool IsVideoAdReady()
    {
        return AdsProvider.IsVideoAdReady();
    }

    /// <summary>
    /// Constructs a UnityAds provider.
    /// </summary>
    private void SetAdsProvider(AdsProvider adsProvider)
    {
        AdsProvider = new UnityAds();
    }
}
