/*
 * Provider that always reports ads as ready and only logs a message. It never calls OnFinalizeAd,
 * so callbacks passed through AdsManager do not run.
 */
using UnityEngine;

public class PCBuild : AdsProviderBase
{
    public PCBuild() { }

    public override void Initialize() { }

    public override bool IsRewardedVideoAdReady()
    {
        return true;
    }

    public override bool IsVideoAdReady()
    {
        return true;
    }

    public override void ShowVideoAd()
    {
        Debug.Log("There will be shown video ad");
    }
}
