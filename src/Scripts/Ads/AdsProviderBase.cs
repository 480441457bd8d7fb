/*
 * Base class for ad providers. It holds a flag for an ad being shown and a single completion
 * callback.
 */
using UnityEngine;
using System;

public abstract class AdsProviderBase
{
    public Action FinalizeAd;

    protected bool IsBeingShown;

    protected AdsProviderBase() { }

    public virtual void Initialize()
    {
        IsBeingShown = false;
    }

    public abstract void ShowVideoAd();

    public abstract bool IsVideoAdReady();

    public abstract bool IsRewardedVideoAdReady();

    /// <summary>
    /// Clears the flag, then runs the callback at most once and removes it, so it does not fire
    /// again for a later ad.
    /// </summary>
    public void OnFinalizeAd()
    {
        IsBeingShown = false;

        if(FinalizeAd != null)
        {
            FinalizeAd();
            FinalizeAd = null;
        }
    }
}
