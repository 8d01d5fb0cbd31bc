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
        Singleton<AdManager>.Instance.OnAdResultEvent -= Instance_OnAdResultEvent;
        Singleton<AdManager>.Instance.OnAdResultEvent += Instance_OnAdResultEvent;
        if (!Singleton<AdManager>.Instance.ShowRewardedVideo(null, null))
        {
            Singleton<AdManager>.Instance.OnAdResultEvent -= Instance_OnAdResultEvent;
            isBusy = false;
        }
    }

    private void Instance_OnAdResultEvent(object sender, EventArgs<AdManager.Result> e)
    {
        Singleton<AdManager>.Instance.OnAdResultEvent -= Instance_OnAdResultEvent;
        isBusy = false;
        switch (e.Item)
        {
            case AdManager.Result.Closed:

                break;
            case AdManager.Result.Reward:
                PlayerPrefs.SetInt("Star", PlayerPrefs.GetInt("Star") + currentReward);
                UpdateStarTextEvent.Raise();
                break;
        }
    }

    private void OnDestroy()
    {
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.OnAdResultEvent -= Instance_OnAdResultEvent;
        }
    }
}
