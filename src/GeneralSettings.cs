/*
 * Static flags shared by the whole process. NoAds stops ShowAdd and hides the no-ads button, and
 * the audio and vibration flags start on.
 */
using UnityEngine;

public class GeneralSettings
{
    public static bool NoAds;
    public static bool IsSoundOn = true;
    public static bool IsSFXOn = true;
    public static bool IsVibrationOn = true;
}
