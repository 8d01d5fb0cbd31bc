// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), not the ad service: it starts a frame
// after Initialize when given a game id, and a shown video prints itself and reports Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            if (!string.IsNullOrEmpty(gameId))
            {
                PlayerLoop.Later(() => isInitialized = true);
            }
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized && !string.IsNullOrEmpty(placementId) && Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine(string.Format("Unity Ads video {0} shown", placementId));
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }

        internal static void Reset()
        {
            isInitialized = false;
        }
    }
}
