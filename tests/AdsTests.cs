/*
 * Checks the ad wrappers against the Advertisement stub, whose static Result decides how each
 * shown ad ends. Before each test, the constructor resets Result to Finished and reinitializes the
 * shared AdsManager. Parallel runs are turned off because the tests share these statics and
 * singletons.
 */
using System;
using System.Reflection;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AdsTests
{
    private readonly AdsManager Ads = AdsManager.Instance;

    private int Watched;

    private void Watch() => Watched++;

    public AdsTests()
    {
        Advertisement.Result = ShowResult.Finished;
        Ads.Initialize(AdsProvider.UnityAds);
    }

    [Fact]
    public void AVideoAdRunsItsActionOnceWhenWatchedToTheEndAndNotOtherwise()
    {
        Assert.True(Ads.IsVideoAdReady());
        Ads.ShowVideoAd(Watch);
        Ads.ShowVideoAd();
        Assert.Equal(1, Watched);
        // A skipped, failed or unanswered ad must not run the action. The finished show after each
        // one carries no action, so Watched must stay at 1.
        foreach (var result in new ShowResult?[] { ShowResult.Skipped, ShowResult.Failed, null })
        {
            Advertisement.Result = result;
            Ads.ShowVideoAd(Watch);
            Advertisement.Result = ShowResult.Finished;
            Ads.ShowVideoAd();
        }
        Assert.Equal(1, Watched);
        Assert.False(Ads.IsVideoAdReady());
        Assert.False(Ads.IsRewardedVideoAdReady());
    }

    [Fact]
    public void AdsControllerShowsAnAdOnlyAfterThreeMinutesAndTwoGames()
    {
        var controller = AdsController.Instance;
        // The private start time is moved back by reflection so that four minutes of play seem to
        // have passed.
        var firstDateTime = typeof(AdsController).GetField("FirstDateTime", BindingFlags.Instance | BindingFlags.NonPublic);
        controller.Initialize();
        firstDateTime.SetValue(controller, DateTime.Now.AddMinutes(-4));
        controller.ShowVideoAdIfTimeToShow(Watch);
        controller.Initialize();
        controller.IncreaseGamesCount();
        controller.ShowVideoAdIfTimeToShow(Watch);
        Assert.Equal(0, Watched);
        firstDateTime.SetValue(controller, DateTime.Now.AddMinutes(-4));
        controller.ShowVideoAdIfTimeToShow(Watch);
        Assert.Equal(1, Watched);
        // One more game alone is expected to bring no second ad.
        controller.IncreaseGamesCount();
        controller.ShowVideoAdIfTimeToShow(Watch);
        Assert.Equal(1, Watched);
    }

    [Fact]
    public void ThePCProviderIsAlwaysReadyAndOnlyLogs()
    {
        var provider = new PCBuild();
        provider.ShowVideoAd();
        Assert.True(provider.IsVideoAdReady() && provider.IsRewardedVideoAdReady());
    }
}
