/*
 * Tests the ad SDK object through the Host, which builds a scene from a callback, runs single
 * frames (Host.Frame) or spans of seconds (Host.Run). Fill, ad readiness and analytics come from
 * static service doubles. Dispose sets them back to fill on, an app-install ad queued, no content
 * ad, a reset Unity Ads service and no analytics events. Since xUnit makes a new instance for each
 * test and disposes it afterwards, each test starts and ends from that state.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using Xunit;
using static AdNetwork;

public class AdsSdkTests : GameTest, IDisposable
{
    /// <summary>
    /// Runs the reset before each test too, so a test does not depend on the previous one having
    /// disposed cleanly.
    /// </summary>
    public AdsSdkTests() => Dispose();

    public void Dispose()
    {
        MobileAdsService.Fill = true;
        MobileAdsService.NextAppInstallAd = new NativeAppInstallAd();
        MobileAdsService.NextContentAd = null;
        Advertisement.ResetService();
        Analytics.Events.Clear();
    }

    static AdSequence Seq(bool skip, AdNetwork f1, AdNetwork f2, params AdNetwork[] n)
    {
        // The true flag lets Activator use a non-public parameterless constructor.
        var s = (AdSequence)Activator.CreateInstance(typeof(AdSequence), true);
        (s.adSequence, s.skipFirst, s.failOver, s.failOver2) = (n, skip, f1, f2);
        return s;
    }

    static ZalrefenSdk Sdk(params AdSequence[] seqs)
    {
        ZalrefenSdk sdk = null;
        // The sequences replace the built ones inside the build callback, so they are in place
        // before Host.Frame runs the SDK for the first time.
        Host.Build(() => { sdk = Scenes.Sdk(); if (seqs.Length > 0) sdk.adSequences = seqs; });
        Host.Frame();
        return sdk;
    }

    [Fact]
    public void J30_FirstSdkIsKeptAndStartsItsNetworksOnce()
    {
        int loads = 0;
        ZalrefenSdk sdk = null, found = null;
        Host.Build(() =>
        {
            sdk = Scenes.Sdk();
            (sdk.admobBannerSize, sdk.admobBannerPosition) = (BannerSize.Leaderboard, AdPosition.Top);
            sdk.adMob.InterstitialLoaded += () => loads++;
            found = ZalrefenSdk.Instance;
        });
        Host.Frame();
        Assert.Same(sdk, found);
        Assert.Equal("https://play.google.com/store/apps/details?id=" + Scenes.Identifier, sdk.RateUsURL());
        Assert.Equal(sdk.gpMoreFunURL, sdk.MoreFunURL());
        var promo = sdk.GetComponentInChildren<CrossPromo>();
        Assert.Same(sdk.transform, promo.transform.parent.parent);
        var banner = sdk.adMob.bannerView;
        Assert.Equal((AdSize.Leaderboard, AdPosition.Top, true), (banner.Size, banner.Position, banner.IsShowing));
        Assert.Equal(1, loads);
        Assert.True(Advertisement.isInitialized);
        // After the Splash scene loads, exactly one SDK object must exist and it must be the first
        // one, and its CrossPromo must still be alive.
        Host.Load("Splash");
        Host.Frame();
        Assert.Equal(new[] { sdk }, UnityEngine.Object.FindObjectsOfType<ZalrefenSdk>());
        Assert.Same(sdk, ZalrefenSdk.Instance);
        Assert.True(promo);
    }

    [Fact]
    public void J31_ShowSequenceWalksWrapsAndSkipsFirst()
    {
        var seq = Seq(false, EMPTY, EMPTY, UnityVideo, UnityRewardedVideo, EMPTY);
        var skip = Seq(true, EMPTY, EMPTY, UnityVideo);
        skip.IsFirst = true;
        var sdk = Sdk(seq, skip);
        // The sequence holds video, rewarded video and EMPTY, so calls 1 to 4 land on indexes 0,
        // 1, 2 and 0. EMPTY shows nothing and the fourth call wraps to video, which leaves Count
        // at 1.
        for (int i = 0; i < 4; i++) ZalrefenSdk.Instance.ShowSequence(0);
        Assert.Equal(new[] { "video", "rewardedVideo", "video" }, Advertisement.Shown);
        Assert.Equal(1, seq.Count);
        // Sequence 1 skips its first showing, so nothing is shown and its Count stays 0. Index 2
        // has no sequence, and the total stays at three ads.
        sdk.ShowSequence(1);
        sdk.ShowSequence(2);
        Assert.Equal(3, Advertisement.Shown.Count);
        Assert.Equal(0, skip.Count);
    }

    /// <summary>
    /// Rows, traced: an AdMob interstitial with no fill falls over to Unity video. An unready
    /// rewarded video falls over to a filled AdMob interstitial. A house interstitial also gets no
    /// fill, so the second fail-over shows. An EMPTY fail-over, or one naming the network that just
    /// failed, shows nothing.
    /// </summary>
    [Theory]
    [InlineData(ADMOBINTERSTITIAL, UnityVideo, UnityRewardedVideo, false, true, "video")]
    [InlineData(UnityRewardedVideo, ADMOBINTERSTITIAL, UnityVideo, true, false, "admob")]
    [InlineData(ADMOBINTERSTITIAL, ADMOBHOUSEINTERSTITIAL, UnityVideo, false, true, "video")]
    [InlineData(ADMOBINTERSTITIAL, EMPTY, UnityVideo, false, true, "")]
    [InlineData(ADMOBINTERSTITIAL, ADMOBINTERSTITIAL, UnityVideo, false, true, "")]
    public void ShowSequenceFailsOver(AdNetwork net, AdNetwork f1, AdNetwork f2, bool fill, bool ready, string shown)
    {
        MobileAdsService.Fill = fill;
        Advertisement.Ready = ready;
        var sdk = Sdk(Seq(false, f1, f2, net));
        sdk.ShowSequence(0);
        // Leaves time for a shown AdMob interstitial to reach Closed, which J33 puts between 1.9
        // and 2.1 seconds.
        Host.Run(2.1f);
        Assert.Equal(shown, sdk.DoneWithAds == InterstitalState.Closed ? "admob" : string.Join(",", Advertisement.Shown));
    }

    [Fact]
    public void J32_BannerShowsAndHidesOnceRequested()
    {
        ZalrefenSdk sdk = null;
        Host.Build(() => { sdk = Scenes.Sdk(); sdk.admobBanner = false; });
        sdk.ShowBanner();
        sdk.HideBanner();
        // With admobBanner off, showing or hiding before initializeAdmobBanner creates no banner
        // view.
        Assert.Null(sdk.adMob.bannerView);
        sdk.initializeAdmobBanner();
        Host.Frame();
        sdk.HideBanner();
        Assert.False(sdk.adMob.bannerView.IsShowing);
        sdk.ShowBanner();
        Assert.True(sdk.adMob.bannerView.IsShowing);
        // Skip(1) drops the first matching log line. Exactly two may remain, hide then show, so
        // each request logs once.
        Assert.Equal(new[] { "Admob banner hidden", "Admob banner shown" }, Debug.Lines.Where(l => l.StartsWith("Admob banner ")).Skip(1));
    }

    [Fact]
    public void J33_DoneWithAdsFollowsTheInterstitial()
    {
        var sdk = Sdk();
        Assert.Equal(InterstitalState.Loaded, sdk.DoneWithAds);
        Assert.Contains("Sdk Interstitial Loaded", Debug.Lines);
        sdk.ShowSequence(0);
        // A second show in the same frame as the sequence's is refused.
        Assert.False(sdk.adMob.ShowInterstitial());
        Host.Frame();
        Assert.Equal(InterstitalState.Shown, sdk.DoneWithAds);
        // With timeScale at 0 the interstitial still closes between 1.9 and 2.1 seconds, so its
        // close delay ignores scaled time.
        Time.timeScale = 0;
        Host.Run(1.9f);
        Assert.Equal(InterstitalState.Shown, sdk.DoneWithAds);
        Host.Run(0.2f);
        Assert.Equal(InterstitalState.Closed, sdk.DoneWithAds);
        Assert.Equal(new[] { "Interstial is showing sdk", "Interstial is closed sdk" }, Debug.Lines.Where(l => l.StartsWith("Interstial is")));
        Time.timeScale = 1;
        Host.Run(5);
        Assert.Equal(InterstitalState.Loaded, sdk.DoneWithAds);
        // Without fill, the reload after this showing fails, and after 5.1 seconds the state is
        // NotLoaded.
        MobileAdsService.Fill = false;
        sdk.ShowSequence(0);
        Host.Run(5.1f);
        Assert.Equal(InterstitalState.NotLoaded, sdk.DoneWithAds);
    }

    [Fact]
    public void J34_NativeAdsAreCopiedOnceIntoStorage()
    {
        MobileAdsService.NextAppInstallAd = new NativeAppInstallAd { Headline = "Dig", Price = "1", Store = "Play" };
        var sdk = Sdk();
        Host.Frame();
        Assert.True(sdk.NativeAppInstallAdReady);
        var a = sdk.appInstallAdStorage;
        Assert.Equal(("Dig", "1", "Play"), (a.AppInstallHeadLineText, a.AppInstallPrice, a.AppInstallStore));
        // The edit survives a frame, so the ad text is copied into storage once, not every frame.
        sdk.appInstallAdStorage.AppInstallHeadLineText = "x";
        Host.Frame();
        Assert.Equal("x", sdk.appInstallAdStorage.AppInstallHeadLineText);
        MobileAdsService.NextAppInstallAd = null;
        MobileAdsService.NextContentAd = new NativeContentAd { Headline = "Build", Advertiser = "Co" };
        // The delayed request fills between 1.9 and 2.1 seconds after the call.
        sdk.RequestNativeAdvancedDelayed();
        Host.Run(1.9f);
        Assert.False(sdk.NativeContentAdReady);
        Host.Run(0.2f);
        Assert.True(sdk.NativeContentAdReady);
        Assert.Equal(("Build", "Co"), (sdk.contentAdStorage.HeadlineText, sdk.contentAdStorage.AdvertiserText));
    }

    [Fact]
    public void J35_UnityAdsShowWhenReady()
    {
        var sdk = Sdk();
        Assert.True(sdk.isUnityRewardedAvailable());
        Assert.True(sdk.ShowUnityAd());
        Assert.True(sdk.ShowUnityRewardedAd());
        Assert.Equal(new[] { "video", "rewardedVideo" }, Advertisement.Shown);
        Assert.Contains("The ad was successfully shown.", Debug.Lines);
        Advertisement.Ready = false;
        // Any true result would fail the assertion, so each of the three calls must refuse, and
        // the shown list stays at two.
        Assert.False(sdk.isUnityRewardedAvailable() || sdk.ShowUnityAd() || sdk.ShowUnityRewardedAd());
        Assert.Equal(2, Advertisement.Shown.Count);
    }

    [Fact]
    public void J36_AnalyticsGetsScreenGenderAndBirthYear()
    {
        var sdk = Sdk();
        sdk.LogScreen("MainMenu");
        sdk.SetGenderAge(Gender.Female, 30);
        Assert.Equal(new[] { "MainMenu" }, Analytics.Events);
        Assert.Equal(Gender.Female, Analytics.UserGender);
        // The birth year is this year minus the age given, so age 30 gives the current year less
        // 30.
        Assert.Equal(DateTime.Today.Year - 30, Analytics.UserBirthYear);
    }
}
