using System;

/// <summary>
/// Unity Ads game ids and the rewarded video placement.
/// </summary>
[Serializable]
public class UnityAdsProperties
{
    public string GameIdAndroid;
    public string GameIdIOS;
    public string RewardedPlacementId = "rewardedVideo";
}
