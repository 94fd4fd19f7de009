/*
 * Drives AdManager.SharedInstance directly and checks the ad lines it prints. The private due time
 * of the next interstitial is read by reflection, so the clock can be run right up to it.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class AdTests : SceneTest
{
    private static AdManager Ads => AdManager.SharedInstance;

    [Fact]
    public void AnInterstitialWaitsForItsRandomTimeUnlessForced()
    {
        StartGame();
        LoseGame();
        Assert.DoesNotContain("interstitial ad shown", Printed);
        var due = (float)GetField(Ads, "timeRequiredForNextInterstitial");
        Assert.InRange(due, 30f, 120f);
        // One second short of the due time an unforced request is refused, and 1.1 s later it is
        // accepted and a new due time is drawn.
        RunUntil(() => Time.time > due - 1, 200f, "a second before the interstitial's time");
        Assert.False(Ads.ShowInterstitialAd());
        Engine.Run(1.1f);
        Assert.True(Ads.ShowInterstitialAd());
        Assert.True(Ads.ShowingInterstitialAd);
        var next = (float)GetField(Ads, "timeRequiredForNextInterstitial");
        Assert.InRange(next, 30f, 120f);
        Assert.NotEqual(due, next);
        Engine.Run(4f);
        Assert.False(Ads.ShowingInterstitialAd);
        Assert.False(Ads.ShowInterstitialAd());
        Assert.True(Ads.ShowInterstitialAd(true));
        Assert.Equal(2, Count("interstitial ad shown"));
    }

    [Fact]
    public void WaitingForAnInterstitialLastsUntilItCloses()
    {
        bool done = false;
        IEnumerator Wait()
        {
            // The one-second delay puts the show between 0.9 and 1.1 s into the run. The wait ends
            // with the close, which comes between 3.6 and 4.6 s in.
            yield return Ads.ShowInterstitialAdAndWait(1f, true);
            done = true;
        }
        Ads.StartCoroutine(Wait());
        Engine.Run(0.9f);
        Assert.DoesNotContain("interstitial ad shown", Printed);
        Engine.Run(0.2f);
        Assert.Contains("interstitial ad shown", Printed);
        Engine.Run(2.5f);
        Assert.False(done);
        Engine.Run(1f);
        Assert.Contains("interstitial ad closed", Printed);
        Assert.True(done);
    }

    [Fact]
    public void TheBannerIsShownAndHiddenOnlyOnce()
    {
        // The launch already printed the banner line, so this call adds no second one.
        Ads.ShowBannerAd();
        Assert.Equal(1, Count("banner ad shown at Bottom"));
        Ads.HideBannerAd();
        Ads.HideBannerAd();
        Assert.Equal(1, Count("banner ad hidden"));
        Assert.False(Ads.ShowingBannerAd);
    }
}
