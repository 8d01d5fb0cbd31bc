using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : SceneTest
{
    [Fact]
    public void StarsForRewardedVideosFromUnityAndAdmobInTurn()
    {
        Scene.Run(1f);

        Scene.Buttons["Stars"].onClick.Invoke();
        Scene.Run(0.1f);
        Assert.Equal(5, Stars);
        Assert.Equal("5", Scene.StarsText.text);

        Scene.Buttons["Stars"].onClick.Invoke();
        // The AdMob result is still on its way: a click meanwhile is ignored.
        Scene.Buttons["Stars"].onClick.Invoke();
        Scene.Run(0.1f);
        Assert.Equal(10, Stars);
        Assert.Equal("10", Scene.StarsText.text);
        Assert.Equal(1, Count("Unity Ads video"));
        Assert.True(Output.IndexOf("Unity Ads video") < Output.IndexOf("AdMob rewarded video"));
    }

    [Fact]
    public void WhenNoNetworkQualifiesTheTurnIsClearedAndTheSearchTriedOnce()
    {
        Scene.AdManager.AdmobProperties.RewardVideos[0].AdnroidId = "";
        Scene.AdManager.AdmobProperties.RewardVideos[0].IosId = "";
        Scene.Run(1f);

        Scene.ServiceManager.ShowAds(5);
        Scene.ServiceManager.ShowAds(5);
        // The retry that served the last request is open to this one too.
        Scene.ServiceManager.ShowAds(5);
        Scene.Run(0.1f);

        Assert.Equal(15, Stars);
        Assert.Equal(3, Count("Unity Ads video"));
    }

    [Fact]
    public void WithoutAdmobTheSearchIsStillTriedOnceMore()
    {
        Scene.AdManager.AdmobManager = null;
        Scene.Run(1f);

        Scene.ServiceManager.ShowAds(5);
        Scene.ServiceManager.ShowAds(5);

        Assert.Equal(10, Stars);
    }

    [Fact]
    public void NothingIsShownOfflineOrWhenNoVideoIsReadyAndTheNextRequestIsAccepted()
    {
        Scene.AdManager.UnityAdsProperties.GameIdAndroid = "";
        Scene.AdManager.UnityAdsProperties.GameIdIOS = "";
        Scene.Run(1f);

        Application.internetReachability = NetworkReachability.NotReachable;
        Scene.ServiceManager.ShowAds(5);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.DoesNotContain(" shown", Output);
        Scene.ServiceManager.ShowAds(5);
        Scene.Run(0.1f);
        Assert.Equal(5, Stars);

        // The video just shown is reloading and Unity Ads never started: nothing is ready.
        Scene.ServiceManager.ShowAds(5);
        Scene.ServiceManager.ShowAds(5);
        Assert.Equal(1, Count("AdMob rewarded video"));
        Scene.Run(0.1f);
        Scene.ServiceManager.ShowAds(5);
        Scene.Run(0.1f);
        Assert.Equal(10, Stars);
    }

    [Fact]
    public void ClosedOrFailedVideoGrantsNothing()
    {
        Scene.AdManager.UnityAdsProperties.GameIdAndroid = "";
        Scene.AdManager.UnityAdsProperties.GameIdIOS = "";
        Scene.Run(1f);

        // The AdMob results wait for the main thread; the failure reported meanwhile comes first.
        Scene.ServiceManager.ShowAds(5);
        Scene.AdManager.HandleShowResult(ShowResult.Failed);
        Scene.Run(0.1f);

        Assert.Contains("AdMob rewarded video", Output);
        Assert.Equal(0, Stars);
        Assert.Equal("0", Scene.StarsText.text);
    }

    [Fact]
    public void ShowAddAlternatesAndFallsBackToARewardedVideo()
    {
        Scene.Run(1f);

        Scene.AdManager.ShowAdd();
        Scene.AdManager.ShowAdd();
        // The interstitial shown first is still reloading: a rewarded video stands in for it.
        Scene.AdManager.ShowAdd();
        Scene.Run(0.1f);

        Assert.Equal(1, Count("AdMob interstitial " + Platform + "-interstitial shown"));
        Assert.True(Output.IndexOf("interstitial") < Output.IndexOf("Unity Ads video"));
        Assert.True(Output.IndexOf("Unity Ads video") < Output.IndexOf("AdMob rewarded video " + Platform + "-rewarded shown"));
        Assert.Equal(0, Stars);
        Assert.True(Scene.AdManager.AdmobManager.IsInterstitialReady);
    }

    [Fact]
    public void ShowAddDoesNothingOnceAdsAreRemoved()
    {
        Scene.Run(1f);
        GeneralSettings.NoAds = true;

        Scene.AdManager.ShowAdd();
        Scene.Run(0.1f);

        Assert.DoesNotContain(" shown", Output);
    }

    [Fact]
    public void BannerIsShownOnceLoadedAndRemovedWithTheAds()
    {
        Scene.Run(1f);

        Scene.Buttons["Banner"].onClick.Invoke();
        Assert.DoesNotContain("banner", Output);
        Scene.Run(0.1f);
        Assert.Contains("AdMob banner " + Platform + "-banner shown", Output);

        Scene.AdManager.RemoveAds();
        Assert.Contains("AdMob banner " + Platform + "-banner destroyed", Output);
    }

    [Fact]
    public void StartUpInitializesBothNetworksAndAdmobResultsReachListenersOnTheMainThread()
    {
        var results = new List<AdManager.Result>();
        Assert.Same(Scene.AdManager.AdmobProperties, Scene.AdManager.AdmobManager.Properties);
        Assert.Same(Scene.AdManager.UnityAdsProperties, Scene.AdManager.UnityAddsManager.Properties);
        Scene.Run(0.1f);
        Assert.True(Scene.AdManager.IsUnityAddsReady);
        Assert.True(Scene.AdManager.IsAdmobReady);
        Assert.Contains("AdMob started with app id ca-app-pub-0000000000000000~" + Platform, Output);

        Scene.AdManager.OnAdResultEvent += (sender, e) => results.Add(e.Item);
        Assert.True(Scene.AdManager.ShowInterstitial());
        Assert.Empty(results);
        Scene.Run(0.1f);
        Assert.Equal(new[] { AdManager.Result.Closed }, results);
    }

    [Fact]
    public void AdmobAdsAreReloadedWhenTheConnectionReturns()
    {
        Scene.Run(1f);
        Application.internetReachability = NetworkReachability.NotReachable;
        Scene.Run(5f);
        Assert.DoesNotContain("banner", Output);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Scene.Run(5f);
        Assert.Contains("AdMob banner " + Platform + "-banner shown", Output);
        Assert.True(Scene.AdManager.AdmobManager.IsRewardVideoReady);
    }

    [Fact]
    public void DebugOverlayAndTestMenu()
    {
        var testMenu = new GameObject("TestAds");
        Scene.AdManager.TestAdsObject = testMenu;
        Scene.Run(1f);
        Assert.False(testMenu.activeSelf);
        Assert.Empty(GUI.LastFrameLabels);

        Scene.AdManager.ShowDebugInfo = true;
        Application.internetReachability = NetworkReachability.NotReachable;
        Scene.Run(0.1f);
        Assert.Equal(new[] { "Connected False", "Unity False", "Admob R True I True" }, GUI.LastFrameLabels);
    }

    [Fact]
    public void AdmobEventsBecomeResultsAndRewardOrCloseReloads()
    {
        var results = new List<AdResult>();
        Scene.Run(1f);
        Scene.AdManager.AdmobManager.Subscribe(results.Add);

        Scene.AdManager.AdmobManager.ShowRewardVideo();
        Assert.Equal(new[] { AdResult.Opening, AdResult.Start, AdResult.Reward, AdResult.Closed }, results);
        Assert.False(Scene.AdManager.AdmobManager.IsRewardVideoReady);
        Scene.Run(0.1f);
        Assert.Equal(AdResult.Loaded, results[results.Count - 1]);
        Assert.True(Scene.AdManager.AdmobManager.IsRewardVideoReady);
    }

    [Fact]
    public void AFailedLoadIsRetriedUnlessOfflineOrNoFill()
    {
        var statuses = new List<AdStatus>();
        Scene.Run(1f);
        var events = new AdmobEventManager(Scene.AdManager.AdmobManager);
        AdmobManager.AdStatus.AddListener(statuses.Add);
        try
        {
            events.RewardBasedVideo_OnAdFailedToLoad(null, new AdFailedToLoadEventArgs { Message = "No fill" });
            events.Interstitial_OnAdFailedToLoad(null, new AdFailedToLoadEventArgs { Message = "No fill" });
            Assert.Empty(statuses);

            Application.internetReachability = NetworkReachability.NotReachable;
            events.RewardBasedVideo_OnAdFailedToLoad(null, new AdFailedToLoadEventArgs { Message = "Network error" });
            Assert.Empty(statuses);

            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            events.RewardBasedVideo_OnAdFailedToLoad(null, new AdFailedToLoadEventArgs { Message = "Internal error" });
            events.Interstitial_OnAdFailedToLoad(null, new AdFailedToLoadEventArgs { Message = "Internal error" });
            Assert.Equal(new[] { AdStatus.Closed, AdStatus.Closed }, statuses);
            Scene.Run(0.1f);
            Assert.Equal(new[] { AdStatus.Closed, AdStatus.Closed, AdStatus.Load, AdStatus.Load }, statuses);
        }
        finally
        {
            AdmobManager.AdStatus.RemoveListener(statuses.Add);
        }
    }

    [Fact]
    public void RequestsStopAtMaxTryTimes()
    {
        Scene.Run(1f);
        var admob = Scene.AdManager.AdmobManager;
        admob.MaxTryTimes = 1;

        admob.RequestInterstitial(1);
        admob.RequestRewardBasedVideo(1);
        Assert.True(admob.IsInterstitialReady && admob.IsRewardVideoReady);

        admob.RequestInterstitial(0);
        admob.RequestRewardBasedVideo(0);
        Assert.False(admob.IsInterstitialReady || admob.IsRewardVideoReady);
    }

#if UNITY_IOS
    const string Platform = "ios";
#else
    const string Platform = "android";
#endif
}
