using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Starts Unity Ads and shows its rewarded videos.
/// </summary>
public class UnityAddsManager : MonoBehaviour, IAdManager
{
    public UnityAdsProperties Properties;
    public bool IsTestMode;

    public bool IsInitialized
    {
        get { return Advertisement.isInitialized; }
    }

    public bool Init()
    {
        try
        {
#if UNITY_IOS
            string gameId = Properties.GameIdIOS;
#else
            string gameId = Properties.GameIdAndroid;
#endif
            Advertisement.Initialize(gameId, IsTestMode);
            return true;
        }
        catch (Exception e)
        {
            Debug.Log(string.Format("ERROR in UnityAds Init --- {0}", e.Message));
        }
        return false;
    }

    public bool IsRewardVideoReady()
    {
        return Advertisement.IsReady(Properties.RewardedPlacementId);
    }

    public void ShowRewardeVideo(ShowOptions options)
    {
        Advertisement.Show(Properties.RewardedPlacementId, options);
    }
}
