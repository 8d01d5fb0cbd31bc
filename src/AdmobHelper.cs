using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobHelper
{
    private readonly string _deviceId;

    public AdmobHelper(string deviceId = null)
    {
        _deviceId = deviceId;
    }

    public AdRequest CreateRequest()
    {
        AdRequest request = string.IsNullOrEmpty(_deviceId) ? new AdRequest.Builder().Build()
                                                            : new AdRequest.Builder()
                                                            .AddTestDevice(_deviceId)
                                                            .Build();
        return request;
    }

    public BannerView RequestBanner(string id, AdSize size = null, AdPosition position = AdPosition.Bottom)
    {
        size = AdSize.SmartBanner;
        BannerView bannerView = new BannerView(id, size, position);
        bannerView.LoadAd(CreateRequest());
        return bannerView;
    }

    public InterstitialAd RequestInterstitial(string id)
    {
        InterstitialAd interstitial = new InterstitialAd(id);
        return interstitial;
    }

    public RewardBasedVideoAd RequestRewardBasedVideo(string id)
    {
        RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;
        return rewardBasedVideo;
    }
}
