/*
 * Tests the ads controller on top of UnityMonetV3AdsProvider: ad results arrive through callbacks
 * one frame later, every unmet precondition ends in Failed, and the SDK start picks the game id
 * and test mode from platform and build type. Tests that change static settings put them back in
 * finally blocks.
 */
using System.Collections.Generic;
using TORVEVIK.UnityToolkit.Ads;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Monetization;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// Fields are set while the object is inactive so they are in place when it is switched on; an
    /// empty game id leaves the SDK unready.
    /// </summary>
    private static AdsController Controller(string gameId, string bannerPlacementId = "banner", string iosGameId = "")
    {
        var go = new GameObject();
        go.SetActive(false);
        var provider = go.AddComponent<UnityMonetV3AdsProvider>();
        provider.androidGameId = gameId;
        provider.iosGameId = iosGameId;
        provider.bannerPlacementId = bannerPlacementId;
        var controller = go.AddComponent<AdsController>();
        controller.provider = provider;
        go.SetActive(true);
        return controller;
    }

    [Fact]
    public void RewardedAdFinishesAfterTheEndOfTheFrame()
    {
        var results = new List<AdResult>();
        // The callback must not fire on the call itself; the result only arrives after a frame has
        // run.
        Controller("42").ShowRewardedAd(results.Add);
        Assert.Empty(results);
        EngineLoop.RunFrame(0.1f);
        Assert.Equal(new[] { AdResult.Finished }, results);
    }

    [Fact]
    public void SkippedAdEndsInSkipped()
    {
        var results = new List<AdResult>();
        // The forced result is shared static state and is put back to Finished even if the test
        // throws.
        ShowAdPlacementContent.result = UnityEngine.Monetization.ShowResult.Skipped;
        try
        {
            Controller("42").ShowVideoAd(results.Add);
            EngineLoop.RunFrame(0.1f);
        }
        finally
        {
            ShowAdPlacementContent.result = UnityEngine.Monetization.ShowResult.Finished;
        }
        Assert.Equal(new[] { AdResult.Skipped }, results);
    }

    [Fact]
    public void InterstitialNotReadyOrNoProviderEndsInFailedOnce()
    {
        // Four requests: video and rewarded on an uninitialized provider, rewarded with no
        // provider at all, and an interstitial sent straight to the provider; each must end in
        // exactly one Failed.
        Monetization.isInitialized = false;
        var results = new List<AdResult>();
        var notInitialized = Controller("");
        notInitialized.ShowVideoAd(results.Add);
        notInitialized.ShowRewardedAd(results.Add);
        new GameObject().AddComponent<AdsController>().ShowRewardedAd(results.Add);
        Assert.False(notInitialized.RewardedVideoReady());
        notInitialized.provider.ShowInterstitialAd(results.Add);
        EngineLoop.RunFrame(0.1f);
        Assert.Equal(new[] { AdResult.Failed, AdResult.Failed, AdResult.Failed, AdResult.Failed }, results);
    }

    [Fact]
    public void ReleaseBuildOnIosStartsTheSdkWithTheIosIdOutOfTestMode()
    {
        // The assertion runs after the settings are restored, so it checks values captured when
        // the SDK started: the iOS id, with test mode off in a release build.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Debug.isDebugBuild = false;
        try
        {
            Controller("android", iosGameId: "ios");
        }
        finally
        {
            Application.platform = RuntimePlatform.Android;
            Debug.isDebugBuild = true;
        }
        Assert.Equal(("ios", false), (Monetization.gameId, Monetization.testMode));
    }

    [Fact]
    public void BannerShowsOnlyOnceLoaded()
    {
        // With an empty game id the banner never loads, so neither Hide nor Show leaves it
        // showing.
        var notLoaded = Controller("", "testBanner");
        notLoaded.HideBanner();
        notLoaded.ShowBanner();
        Assert.False(Advertisement.Banner.isShowing);
        var loaded = Controller("42", "testBanner");
        loaded.ShowBanner();
        Assert.True(Advertisement.Banner.isShowing);
        loaded.HideBanner();
        Assert.False(Advertisement.Banner.isShowing);
    }
}
