/*
 * Serializable AdMob settings: app ids for Android and iOS, plus lists of ad unit id entries for
 * each ad format.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AdmobProperties
{
    public string AppIdAndroid;
    public string AppIdIOS;


    public List<AdmobIdItem> Interstitials;
    public List<AdmobIdItem> Banners;
    public List<AdmobIdItem> RewardVideos;
}
