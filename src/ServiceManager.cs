/*
 * Shows a rewarded video on request and adds the given number of stars when it pays out. isBusy
 * blocks overlapping requests. The result handler stays attached for one ad only: it is removed on
 * the first result, when the ad fails to show, or when this object is destroyed.
 */
using System;
using UnityEngine;

public class ServiceManager : MonoBehaviour
{
    public GlobalEvent UpdateStarTextEvent;

    private int currentReward;
    private bool isBusy;

    public void ShowAds(int coins)
    {
        if (isBusy) return;
     
        currentReward = coins;
        isBusy = true;
        // Removing before adding keeps a single subscription even if an earlier one was left
        // attached.
        AdManager.Instance.OnAdResultEvent -= Instance_OnAdResultEvent;
        AdManager.Instance.OnAdResultEvent += Instance_OnAdResultEvent;
        if (!AdManager.Instance.ShowRewardedVideo(null, null))
        {
            AdManager.Instance.OnAdResultEvent -= Instance_OnAdResultEvent;
            isBusy = false;
        }
    }

    private void Instance_OnAdResultEvent(object sender, EventArgs<AdManager.Result> e)
    {
        AdManager.Instance.OnAdResultEvent -= Instance_OnAdResultEvent;
        isBusy = false;
        switch (e.Item)
        {
            case AdManager.Result.Closed:

                break;
            case AdManager.Result.Reward:
                // A missing "Star" key reads as 0. For example, with 10 stored and a reward of 5,
                // the stored count becomes 15, then the star text is told to refresh.
                PlayerPrefs.SetInt("Star", PlayerPrefs.GetInt("Star") + currentReward);
                UpdateStarTextEvent.Raise();
                break;
        }
    }

    private void OnDestroy()
    {
        if (AdManager.Instance != null)
        {
            AdManager.Instance.OnAdResultEvent -= Instance_OnAdResultEvent;
        }
    }
}
