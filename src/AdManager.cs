/*
 * Runs rewarded, interstitial and banner ads through two provider managers, one for Unity Ads and
 * one for AdMob, and gives the game a single result event. Start initializes each manager and
 * polls until it reports initialized; that sets the matching ready flag, and for AdMob it also
 * subscribes to AdMob's results. Results from both providers are mapped to Closed or Reward and
 * raised through OnAdResultEvent. AdMob results are first queued to the main thread.
 * ShowRewardedVideo alternates providers through _adType, and a connection loop reloads AdMob ads
 * once connectivity returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : Singleton<AdManager>
{

    /// <summary>
    /// Raised with Reward when a rewarded ad finished, and with Closed for skips, failures and
    /// closes from either provider.
    /// </summary>
    public event EventHandler<EventArgs<Result>> OnAdResultEvent;

    /// <summary>
    /// Turns on the OnGUI overlay that shows connection and provider readiness.
    /// </summary>
    public bool ShowDebugInfo;
    public bool DisableAdmob;
    public bool ShowTestMenu;
    /// <summary>
    /// OnValidate copies this into the test flags of both managers.
    /// </summary>
    public bool IsTestMode;

    [Header("Vungle")]
    public VungleProperties VungleProperties;

    [Header("Admob")]
    public AdmobProperties AdmobProperties;

    [Header("UnityAds")]
    public UnityAdsProperties UnityAdsProperties;


    public UnityAddsManager UnityAddsManager;
    public AdmobManager AdmobManager;

    public GameObject TestAdsObject;

    /// <summary>
    /// Set by the init callbacks once CheckInit sees a manager initialized. The show methods check
    /// these flags as well as the manager references.
    /// </summary>
    public bool IsUnityAddsReady;
    public bool IsAdmobReady;
    public bool IsVungleReady;

    /// <summary>
    /// Provider of the last rewarded video shown. ShowRewardedVideo skips that provider on the next
    /// call so the two alternate, and the retry pass resets it to None.
    /// </summary>
    AdType _adType;

    /// <summary>
    /// Flipped by each ShowAdd call so that calls alternate between interstitial and rewarded.
    /// </summary>
    bool _isInterstitial;
    /// <summary>
    /// Set when a poll finds no connection, and cleared by the first later poll that finds it back.
    /// </summary>
    bool _isLostConnection;
    /// <summary>
    /// Limits ShowRewardedVideo to at most one retry of itself per outer call.
    /// </summary>
    bool _isSecondCheck;

    public bool IsRewardVideoReady
    {
        // True if either provider has a rewarded video loaded. && binds tighter than ||, so each
        // null check pairs only with its own provider.
        get { return (UnityAddsManager != null && UnityAddsManager.IsRewardVideoReady() || AdmobManager != null && AdmobManager.IsRewardVideoReady); }
    }

    private void Start()
    {
        Init();
        StartCoroutine(CheckConnection());
        if (TestAdsObject != null)
        {
            // The test menu object is shown only when ShowTestMenu is set.
            TestAdsObject.SetActive(ShowTestMenu);
        }
    }

    void Subscribe()
    {
        if (AdmobManager != null)
        {
            // Called from OnAdmobInit, so AdMob results are routed here only after AdMob has
            // initialized.
            AdmobManager.Subscribe(OnAdmobResult);
        }

        if (UnityAddsManager != null)
        {
        }
    }

    void OnAdmobResult(AdResult result)
    {
        switch (result)
        {
            case AdResult.Reward:
                // The callback is queued on the main-thread dispatcher so that OnAdResult and its
                // handlers run on Unity's main thread.
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    OnAdResult(Result.Reward);
                });
                break;
            case AdResult.Closed:
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    OnAdResult(Result.Closed);
                });
                break;
            // A failed AdMob ad is reported as Closed, so no reward is granted.
            case AdResult.Failed:
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        OnAdResult(Result.Closed);
                    });
                break;
            // Start carries no outcome, so nothing is raised.
            case AdResult.Start:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Default Unity Ads callback, used by ShowRewardedVideo when the caller passes none. Only
    /// Finished grants Reward; Skipped and Failed become Closed.
    /// </summary>
    public void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            OnAdResult(Result.Reward);
        }
        else if (result == ShowResult.Skipped)
        {
            OnAdResult(Result.Closed);
        }
        else if (result == ShowResult.Failed)
        {
            OnAdResult(Result.Closed);
        }
    }

    private void OnAdResult(Result result)
    {
        DebugLog(string.Format("Ads result ---- {0}", result));
        if (OnAdResultEvent != null)
        {
            OnAdResultEvent(this, new EventArgs<Result>(result, this));
        }
    }

    private void OnGUI()
    {
        if (!ShowDebugInfo)
        {
            return;
        }
        float height = Screen.height;
        GUIStyle style = new GUIStyle();

        style.alignment = TextAnchor.UpperLeft;
        // Font size scales with screen height. At 1920 pixels, 1920 * 2 / 100 = 38.4, which the
        // cast turns into 38.
        style.fontSize = (int)(height * 2 / 100);

        style.normal.textColor = ConnectionUtils.Instance.IsConnected ? Color.green : Color.red;
        string text = string.Format("Connected {0}", ConnectionUtils.Instance.IsConnected);
        GUI.Label(new Rect(5, (height - 400), 200, 20), text, style);
        if (UnityAddsManager != null)
        {
            style.normal.textColor = UnityAddsManager.IsRewardVideoReady() ? Color.green : Color.red;
            text = string.Format("Unity {0}", UnityAddsManager.IsRewardVideoReady());
            GUI.Label(new Rect(5, (height - 200), 200, 20), text, style);
        }


        if (AdmobManager != null)
        {
            // Green only when both the AdMob rewarded video and the interstitial are loaded.
            style.normal.textColor = AdmobManager.IsRewardVideoReady && AdmobManager.IsInterstitialReady ? Color.green : Color.red;
            text = string.Format("Admob R {0} I {1}", AdmobManager.IsRewardVideoReady, AdmobManager.IsInterstitialReady);
            GUI.Label(new Rect(5, (height - 150), 200, 20), text, style);
        }
    }

    /// <summary>
    /// Polls connectivity every five seconds. A pass that finds no connection sets
    /// _isLostConnection. The next pass that finds it back clears the flag and reloads AdMob ads if
    /// AdMob is ready. Each pass ends by starting a fresh copy of this coroutine instead of
    /// looping.
    /// </summary>
    IEnumerator CheckConnection()
    {
        if (_isLostConnection && ConnectionUtils.Instance.IsConnected == true)
        {
            _isLostConnection = false;
            if (IsAdmobReady && AdmobManager != null)
            {
                AdmobManager.ReloadAds();
            }
        }

        yield return new WaitForSeconds(5);
        if (!ConnectionUtils.Instance.IsConnected)
        {
            _isLostConnection = true;
        }

        StartCoroutine(CheckConnection());
    }

    public void RemoveAds()
    {
        if (AdmobManager != null)
        {
            AdmobManager.RemoveAds();
        }
    }

    public void ShowBanner()
    {
        if (IsAdmobReady && AdmobManager != null)
        {
            AdmobManager.RequestBanner();
        }
    }

    /// <summary>
    /// Does nothing once GeneralSettings.NoAds is set. Otherwise calls alternate: the first tries
    /// an interstitial and falls back to a rewarded video if none was shown, the next goes straight
    /// to a rewarded video, and so on.
    /// </summary>
    public void ShowAdd()
    {
        if (GeneralSettings.NoAds)
        {
            return;
        }

        _isInterstitial = !_isInterstitial;

        if (_isInterstitial)
        {
            if (!ShowInterstitial())
            {
                ShowRewardedVideo(null, null);
            }
        }
        else
        {
            ShowRewardedVideo(null, null);
        }
    }

    /// <summary>
    /// Returns true only when AdMob is ready and a loaded interstitial was shown. If none is
    /// loaded, it requests one for a later call and returns false.
    /// </summary>
    public bool ShowInterstitial()
    {
        if (!IsAdmobReady)
        {
            return false;
        }
        if (AdmobManager.IsInterstitialReady)
        {
            AdmobManager.ShowInterstitial();
            return true;
        }

        AdmobManager.RequestInterstitial();
        return false;
    }

    /// <summary>
    /// Shows one rewarded video, alternating providers, and returns whether one was started. action
    /// receives the Unity Ads result; if it is null, HandleShowResult is used so the result still
    /// reaches OnAdResultEvent. AdMob results arrive through the subscription instead. vungleAction
    /// is only passed on to the retry. Exceptions are logged and reported as false.
    /// </summary>
    public bool ShowRewardedVideo(Action<ShowResult> action, UnityEngine.Events.UnityAction<VungleResult> vungleAction)
    {
        try
        {
            DebugLog(string.Format("Unity ready - {0} \n Admob ready - {1}", UnityAddsManager != null && UnityAddsManager.IsRewardVideoReady(), AdmobManager != null && AdmobManager.IsRewardVideoReady));
            DebugLog(string.Format("Is Connected - {0}", ConnectionUtils.Instance.IsConnected));


            // With no connection, or no video loaded anywhere, nothing is tried, not even the
            // retry below.
            if (!ConnectionUtils.Instance.IsConnected)
            {
                return false;
            }
            if (!IsRewardVideoReady)
            {
                return false;
            }


            // Unity Ads is used only when it is initialized, has a video loaded and was not the
            // provider shown last.
            if (UnityAddsManager != null && IsUnityAddsReady && _adType != AdType.Unity && UnityAddsManager.IsRewardVideoReady())
            {
                DebugLog("Show Unity Reward");


                if (action == null)
                {
                    action = HandleShowResult;

                }

                _adType = AdType.Unity;
                UnityAddsManager.ShowRewardeVideo(new ShowOptions() { resultCallback = action });
                return true;
            }


            if (IsAdmobReady)
            {
                // AdMob is used when it has a video loaded and was not shown last. Otherwise a new
                // rewarded video is requested for later calls.
                if (AdmobManager != null && AdmobManager.IsRewardVideoReady && _adType != AdType.Admob)
                {
                    DebugLog("Show Admob Reward");


                    _adType = AdType.Admob;
                    AdmobManager.ShowRewardVideo();
                    return true;
                }
                if (AdmobManager != null)
                {
                    AdmobManager.RequestRewardBasedVideo();

                }
            }

            // Retry pass, which reloads AdMob and clears _adType to lift the alternation rule.
            // Example: Unity was shown last and has a video loaded, while AdMob has none. The
            // first pass skips Unity and requests an AdMob video, and this retry then shows Unity.
            if (!_isSecondCheck)
            {
                _isSecondCheck = true;
                _adType = AdType.None;
                if (IsAdmobReady && AdmobManager != null)
                {
                    AdmobManager.ReloadAds();
                }
                bool isShown = ShowRewardedVideo(action, vungleAction);
                _isSecondCheck = false;
                return isShown;
            }

            _isSecondCheck = false;
            return false;
        }
        catch (Exception e)
        {
            DebugLog(e.Message);
        }
        return false;
    }

    /// <summary>
    /// Runs in the editor when inspector values change, and copies the property sets and IsTestMode
    /// into both managers.
    /// </summary>
    private void OnValidate()
    {
        if (UnityAddsManager != null)
        {
            UnityAddsManager.Properties = UnityAdsProperties;
            UnityAddsManager.IsTestMode = IsTestMode;
        }

        if (AdmobManager != null)
        {
            AdmobManager.Properties = AdmobProperties;
            AdmobManager.IsTestDevice = IsTestMode;
        }

    }

    /// <summary>
    /// Starts each manager that is present. A manager whose Init returns false is only logged and
    /// never gets its ready flag. AdMob is skipped entirely when DisableAdmob is set.
    /// </summary>
    public void Init()
    {
        try
        {
            if (UnityAddsManager != null)
            {
                DebugLog("Start UnityAds Init");

                if (!UnityAddsManager.Init())
                {
                    DebugLog("UnityAds not initialized");
                }
                else
                {
                    StartCoroutine(CheckInit(UnityAddsManager, OnUnityAdsInit));
                }
            }
            if (AdmobManager != null && DisableAdmob == false)
            {
                DebugLog("Start Admob Init");

                if (!AdmobManager.Init())
                {
                    DebugLog("Admob not initialized");
                }
                else
                {
                    StartCoroutine(CheckInit(AdmobManager, OnAdmobInit));
                }
            }
        }
        catch (Exception e)
        {
            DebugLog(e.Message);
        }
    }

    /// <summary>
    /// Waits one frame at a time until the manager reports initialized, then runs the callback
    /// once; it has no timeout.
    /// </summary>
    IEnumerator CheckInit(IAdManager manager, Action action)
    {
        while (!manager.IsInitialized)
        {
            yield return null;
        }

        action();
    }

    private void OnVungleInit()
    {
        IsVungleReady = true;
        DebugLog("Vungle is initialized");
    }

    private void OnUnityAdsInit()
    {
        IsUnityAddsReady = true;
        DebugLog("UnityAds is initialized");
    }

    private void OnAdmobInit()
    {
        IsAdmobReady = true;
        Subscribe();
        DebugLog("Admob is initialized");
    }

    /// <summary>
    /// Outcome passed to OnAdResultEvent; Reward is used only for a completed rewarded ad.
    /// </summary>
    public enum Result
    {
        Closed,
        Reward
    }

    /// <summary>
    /// Every message gets the same marked prefix, which makes AdManager output easy to filter.
    /// </summary>
    public void DebugLog(string message)
    {
        Debug.Log(string.Format("******LOG:AdManager --- {0} ******", message));
    }
}
