/*
 * Builds AdMob requests and ad objects for AdmobManager. CreateRequest decides whether the device
 * is flagged for test ads. Banners start loading as soon as they are made, while interstitial and
 * rewarded objects come back unloaded for the caller to wire up and load.
 */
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
        // A null or empty id gives a plain request. AdmobManager passes the upper-cased device id
        // only when IsTestDevice is set.
        return string.IsNullOrEmpty(_deviceId) ? new AdRequest.Builder().Build()
                                               : new AdRequest.Builder()
                                               .AddTestDevice(_deviceId)
                                               .Build();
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
        return new InterstitialAd(id);
    }

    public RewardBasedVideoAd RequestRewardBasedVideo(string id)
    {
        // The rewarded ad is a shared instance; its unit id is supplied later, when AdmobManager
        // calls LoadAd.
        return RewardBasedVideoAd.Instance;
    }
}
