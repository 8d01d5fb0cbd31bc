using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;

public class AdmobManager : MonoBehaviour, IAdManager
{
    public static AddStatusEvent AdStatus = new AddStatusEvent();
    public AdmobProperties Properties;
    public bool IsTestDevice;

    private bool _isBannerShowing;
    private bool _isInterstitialLoaded;
    private bool _isRewardVideoLoaded;

    private BannerView _banner;
    private InterstitialAd _interstitial;

    private AdmobHelper _admobHelper;
    private AdmobEventManager _admobEventManager;
    private RewardBasedVideoAd _rewardBasedVideo;

    private string _rewardVideoUnitId;

    public int MaxTryTimes = 2;

    #region Properties
    public bool IsInitialized { get; private set; }

    public bool IsInterstitialReady
    {
        get { return _interstitial != null && _isInterstitialLoaded; }
    }

    public bool IsRewardVideoReady
    {
        get { return _rewardBasedVideo != null && _isRewardVideoLoaded; }
    }

    public bool IsBannerShowing
    {
        get { return _banner != null && _isBannerShowing; }
    }

    private bool NoAds
    {
        get { return GeneralSettings.NoAds; }
    }
    #endregion Properties


    public bool Init()
    {
        try
        {
#if UNITY_IOS
            string appId = Properties.AppIdIOS;
#else
            string appId = Properties.AppIdAndroid;
#endif
            MobileAds.Initialize(appId);
            _admobHelper = new AdmobHelper(IsTestDevice ? SystemInfo.deviceUniqueIdentifier.ToUpper() : null);
            _admobEventManager = new AdmobEventManager(this);

            RequestInterstitial();
            RequestRewardBasedVideo();

            IsInitialized = true;
            return true;
        }
        catch (Exception e)
        {
            Debug.Log(string.Format("ERROR in Admob Init --- {0}", e.Message));
        }
        return false;
    }
    public void ReloadAds()
    {
        RequestInterstitial();
        RequestRewardBasedVideo();
        RequestBanner();
    }


    #region Subscribe & Unsubscribe
    public void Subscribe(UnityAction<AdResult> action)
    {
        try
        {
            if (_admobEventManager != null)
                _admobEventManager.Subscribe(action);
        }
        catch (Exception ex)
        {
            Debug.LogError(string.Format("Exception in subscribe: {0}", ex.Message));
        }
    }

    public void Unsubscribe(UnityAction<AdResult> action)
    {
        try
        {
            if (_admobEventManager != null)
                _admobEventManager.Unsubscribe(action);
        }
        catch (Exception ex)
        {
            Debug.LogError(string.Format("Exception in Unsubscribe: {0}", ex.Message));
        }
    }
    #endregion Subscribe & Unsubscribe

    public void RemoveAds()
    {
        if (_banner != null)
        {
            _banner.Destroy();
            _banner = null;
        }
    }

    public void RequestBanner()
    {
        if (NoAds) return;
        if (_banner != null)
        {
            _banner.Destroy();
            _banner = null;
        }
#if UNITY_IOS
        string unitId = Properties.Banners.First().IosId;
#else
        string unitId = Properties.Banners.First().AdnroidId;
#endif
        _banner = _admobHelper.RequestBanner(unitId);
        _banner.OnAdLoaded += ShowBanner;
    }

    void ShowBanner(object obj, EventArgs args)
    {
        _banner.Show();
        _isBannerShowing = true;
        Debug.Log("*********************** AdMob Banner is showing");
    }

    public void HideBanner()
    {
        if (_banner != null)
            _banner.Hide();
        _isBannerShowing = false;
    }

    public void RequestInterstitial(int tryTimes= 0)
    {
        if (NoAds) return;
        if (MaxTryTimes <= tryTimes) return;
#if UNITY_IOS
        string unitId = Properties.Interstitials.First().IosId;
#else
        string unitId = Properties.Interstitials.First().AdnroidId;
#endif
        _admobEventManager.RemoveEvents(_interstitial);
        if (_interstitial != null)
            _interstitial.Destroy();
        _interstitial = _admobHelper.RequestInterstitial(unitId);
        _admobEventManager.AddEvents(_interstitial);
        LoadInterstitial();
    }

    public void RequestRewardBasedVideo(int tryTimes = 0)
    {
        if (MaxTryTimes <= tryTimes) return;
#if UNITY_IOS
        _rewardVideoUnitId = Properties.RewardVideos.First().IosId;
#else
        _rewardVideoUnitId = Properties.RewardVideos.First().AdnroidId;
#endif
        _admobEventManager.RemoveEvents(_rewardBasedVideo);
        _rewardBasedVideo = _admobHelper.RequestRewardBasedVideo(_rewardVideoUnitId);
        _admobEventManager.AddEvents(_rewardBasedVideo);
        LoadRewardVideo();
    }

    public void ShowInterstitial()
    {
        try
        {
            if (_interstitial == null)
                RequestInterstitial();
            _interstitial.Show();
        }
        catch (Exception ex)
        {
            Debug.Log("Error in Admob");
            Debug.Log(ex.Message);
            _admobEventManager.ManageResult(AdResult.Failed);
        }
    }

    public void ShowRewardVideo()
    {
        try
        {
            if (_rewardBasedVideo == null)
                RequestRewardBasedVideo();
            _rewardBasedVideo.Show();
        }
        catch (Exception ex)
        {
            Debug.Log("Error in Admob");
            Debug.Log(ex.Message);
            _admobEventManager.ManageResult(AdResult.Failed);
        }
    }

    public void LoadRewardVideo(int tryTimes = 0)
    {
        _isRewardVideoLoaded = false;
        if (!ConnectionUtils.Instance.IsConnected) return;
        OnAddClosed(false);
        if (_rewardBasedVideo == null)
        {
            RequestRewardBasedVideo(tryTimes);
            return;
        }
        _rewardBasedVideo.LoadAd(_admobHelper.CreateRequest(), _rewardVideoUnitId);
    }

    public void LoadInterstitial()
    {
        _isInterstitialLoaded = false;
        if (!ConnectionUtils.Instance.IsConnected) return;
        OnAddClosed(true);
        if (_interstitial == null)
        {
            RequestInterstitial();
            return;
        }
        _interstitial.LoadAd(_admobHelper.CreateRequest());
    }

    public void OnAddLoaded(bool isInterstitial)
    {
        Debug.Log($"***************On Add Loaded {isInterstitial}");
        if (isInterstitial)
            _isInterstitialLoaded = true;
        else
            _isRewardVideoLoaded = true;
        AdStatus.Invoke(global::AdStatus.Load);
    }

    public void OnAddClosed(bool isInterstitial)
    {
        AdStatus.Invoke(global::AdStatus.Closed);
    }



    public class AddStatusEvent : UnityEvent<global::AdStatus>
    {
    }
}
