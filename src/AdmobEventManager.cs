/*
 * Turns AdMob ad callbacks into one stream of AdResult values for listeners, and drives reloading
 * through the owning AdmobManager. The manager attaches this object's handlers to each
 * interstitial or rewarded ad it creates and detaches them from the previous one. Each handler
 * logs, may ask the manager to load again or mark an ad ready, then broadcasts a result through
 * Result. Both ad kinds publish the same AdResult values, so a listener cannot tell which kind
 * sent an event. An exception inside a handler reaches listeners as Failed.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;

public class AdmobEventManager
{
    public class AdResultEvent : UnityEvent<AdResult>
    {
    }

    /// <summary>
    /// The handlers call back into this owner to reload ads and record loaded state. It is set
    /// once, in the constructor.
    /// </summary>
    private readonly AdmobManager _manager;

    public AdResultEvent Result = new AdResultEvent();

    public AdmobEventManager(AdmobManager manager)
    {
        _manager = manager;
    }

    /// <summary>
    /// Removing first keeps the same action from being registered twice, so calling Subscribe again
    /// does not make it fire twice per result.
    /// </summary>
    public void Subscribe(UnityAction<AdResult> action)
    {
        Result.RemoveListener(action);
        Result.AddListener(action);
    }

    public void Unsubscribe(UnityAction<AdResult> action)
    {
        Result.RemoveListener(action);
    }



    #region Interstitial
    /// <summary>
    /// A null ad is ignored, so the manager can pass its current field before any ad exists.
    /// </summary>
    public void AddEvents(InterstitialAd interstitialAd)
    {
        if (interstitialAd == null) return;
        interstitialAd.OnAdFailedToLoad += Interstitial_OnAdFailedToLoad;
        interstitialAd.OnAdOpening += Interstitial_OnAdOpening;
        interstitialAd.OnAdLoaded += Interstitial_OnAdLoaded;
        interstitialAd.OnAdClosed += Interstitial_OnAdClosed;
    }

    public void RemoveEvents(InterstitialAd interstitialAd)
    {
        if (interstitialAd == null) return;
        interstitialAd.OnAdFailedToLoad -= Interstitial_OnAdFailedToLoad;
        interstitialAd.OnAdOpening -= Interstitial_OnAdOpening;
        interstitialAd.OnAdLoaded -= Interstitial_OnAdLoaded;
        interstitialAd.OnAdClosed -= Interstitial_OnAdClosed;
    }
    #endregion Interstitial

    #region RewardBase
    /// <summary>
    /// The manager gets the rewarded ad from a shared instance and calls RemoveEvents on it before
    /// this method, so handlers are not stacked on that one object.
    /// </summary>
    public void AddEvents(RewardBasedVideoAd rewardBasedVideo)
    {
        if (rewardBasedVideo == null) return;
        rewardBasedVideo.OnAdLoaded += RewardBasedVideo_OnAdLoaded;
        rewardBasedVideo.OnAdFailedToLoad += RewardBasedVideo_OnAdFailedToLoad;
        rewardBasedVideo.OnAdOpening += RewardBasedVideo_OnAdOpening;
        rewardBasedVideo.OnAdStarted += RewardBasedVideo_OnAdStarted;
        rewardBasedVideo.OnAdRewarded += RewardBasedVideo_OnAdRewarded;
        rewardBasedVideo.OnAdClosed += RewardBasedVideo_OnAdClosed;
        rewardBasedVideo.OnAdLeavingApplication += RewardBasedVideo_OnAdLeavingApplication;
    }

    public void RemoveEvents(RewardBasedVideoAd rewardBasedVideo)
    {
        if (rewardBasedVideo == null) return;
        rewardBasedVideo.OnAdLoaded -= RewardBasedVideo_OnAdLoaded;
        rewardBasedVideo.OnAdFailedToLoad -= RewardBasedVideo_OnAdFailedToLoad;
        rewardBasedVideo.OnAdOpening -= RewardBasedVideo_OnAdOpening;
        rewardBasedVideo.OnAdStarted -= RewardBasedVideo_OnAdStarted;
        rewardBasedVideo.OnAdRewarded -= RewardBasedVideo_OnAdRewarded;
        rewardBasedVideo.OnAdClosed -= RewardBasedVideo_OnAdClosed;
        rewardBasedVideo.OnAdLeavingApplication -= RewardBasedVideo_OnAdLeavingApplication;
    }
    #endregion RewardBase

    /// <summary>
    /// Leaving the app, closing and rewarding all start the next rewarded load before listeners
    /// hear the result.
    /// </summary>
    public void RewardBasedVideo_OnAdLeavingApplication(object sender, EventArgs e)
    {
        try
        {
            DebugLog("Leave app RewardeVideo");
            _manager.LoadRewardVideo();
            ManageResult(AdResult.LeaveApp);
        }
        catch (Exception ex)
        {
            ManageFailResult(ex.Message);
        }
    }

    public void RewardBasedVideo_OnAdClosed(object sender, EventArgs e)
    {
        try
        {
            DebugLog("Cloased RewardeVideo");
            _manager.LoadRewardVideo();
            ManageResult(AdResult.Closed);
        }
        catch (Exception ex)
        {
            ManageFailResult(ex.Message);
        }
    }

    /// <summary>
    /// Reward type and amount are only logged. Listeners receive just AdResult.Reward and must
    /// decide the payout themselves.
    /// </summary>
    public void RewardBasedVideo_OnAdRewarded(object sender, Reward e)
    {
        try
        {
            DebugLog($"Reward Type - {e.Type}, Amount - {e.Amount}  RewardeVideo");
            _manager.LoadRewardVideo();
            ManageResult(AdResult.Reward);
        }
        catch (Exception ex)
        {
            ManageFailResult(ex.Message);
        }
    }

    public void RewardBasedVideo_OnAdStarted(object sender, EventArgs e)
    {
        try
        {
            DebugLog("Started RewardeVideo");
            ManageResult(AdResult.Start);
        }
        catch (Exception ex)
        {
            ManageFailResult(ex.Message);
        }
    }

    public void RewardBasedVideo_OnAdOpening(object sender, EventArgs e)
    {
        try
        {
            DebugLog("Open RewardeVideo");
            ManageResult(AdResult.Opening);
        }
        catch (Exception ex)
        {
            ManageFailResult(ex.Message);
        }
    }

    public void RewardBasedVideo_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        try
        {
            DebugLog("Failed RewardeVideo");
            DebugLog(e.Message);
            // A retry happens only when the device is online and the error text lacks "No fill".
            // Failed is broadcast either way. The 1 is used as a try count only when the manager
            // has no rewarded ad object and must create one.
            if (ConnectionUtils.Instance.IsConnected && !e.Message.Contains("No fill"))
                _manager.LoadRewardVideo(1);
            ManageResult(AdResult.Failed);
        }
        catch (Exception ex)
        {
            ManageFailResult(ex.Message);
        }
    }

    public void RewardBasedVideo_OnAdLoaded(object sender, EventArgs e)
    {
        try
        {
            // Marks the rewarded flag (false) before listeners are told, so a listener that checks
            // IsRewardVideoReady on Loaded sees true.
            _manager.OnAddLoaded(false);
            DebugLog("Loaded RewardeVideo");
            ManageResult(AdResult.Loaded);
        }
        catch (Exception ex)
        {
            ManageFailResult(ex.Message);
        }
    }

    public void Interstitial_OnAdClosed(object sender, EventArgs e)
    {
        try
        {
            DebugLog("Cloased Interstitial");
            // The manager builds a fresh InterstitialAd and loads it, which is how each
            // interstitial cycle restarts.
            _manager.RequestInterstitial();
            ManageResult(AdResult.Closed);
        }
        catch (Exception ex)
        {
            ManageFailResult(ex.Message);
        }
    }

    public void Interstitial_OnAdLoaded(object sender, EventArgs e)
    {
        try
        {
            _manager.OnAddLoaded(true);
            DebugLog("Loaded Interstitial");
            ManageResult(AdResult.Loaded);
        }
        catch (Exception ex)
        {
            ManageFailResult(ex.Message);
        }
    }

    public void Interstitial_OnAdOpening(object sender, EventArgs e)
    {
        try
        {
            DebugLog("Opening Interstitial");
            ManageResult(AdResult.Opening);
        }
        catch (Exception ex)
        {
            ManageFailResult(ex.Message);
        }
    }

    public void Interstitial_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        try
        {
            DebugLog("Failed to load Interstitial");
            DebugLog(e.Message);
            // Same retry rule as the rewarded ad, but the interstitial is rebuilt with a fresh try
            // count.
            if (ConnectionUtils.Instance.IsConnected && !e.Message.Contains("No fill"))
                _manager.RequestInterstitial();
            ManageResult(AdResult.Failed);
        }
        catch (Exception ex)
        {
            ManageFailResult(ex.Message);
        }
    }

    /// <summary>
    /// Every handler's catch uses this. Listeners get the same Failed value whether the ad library
    /// or the handler threw.
    /// </summary>
    public void ManageFailResult(string message)
    {
        DebugLog(message);
        ManageResult(AdResult.Failed);
    }

    public void ManageResult(AdResult result)
    {
        Result.Invoke(result);
    }

    public void DebugLog(string message)
    {
        Debug.Log(string.Format("******LOG:AdmobManager --- {0} ******", message));
    }
}
