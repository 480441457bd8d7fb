// Stands in for Unity Ads so that the scripts run here: every placement is ready, and a shown ad
// reports Result (Finished unless a test sets it) at once, or nothing while it is null.
using System;

namespace UnityEngine.Advertisements;

public enum ShowResult
{
    Failed,
    Skipped,
    Finished
}

public class ShowOptions
{
    public Action<ShowResult> resultCallback;
}

public static class Advertisement
{
    public static ShowResult? Result = ShowResult.Finished;

    public static bool IsReady(string placementId) => true;

    public static void Show(string placementId, ShowOptions showOptions)
    {
        Debug.Log("Ad shown: " + placementId);
        if (Result != null)
            showOptions.resultCallback(Result.Value);
    }
}
