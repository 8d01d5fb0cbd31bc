// Stand-in for the AdMob SDK (GoogleMobileAds.Api), not the ad service: a load answers a frame later,
// loaded unless the unit id is empty or there is no connection; a shown ad prints itself and raises
// what a watched ad raises.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Console.WriteLine(string.Format("AdMob started with app id {0}", appId));
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The device id is ignored; the SDK's builder records it so that the device receives
            /// test ads.
            /// </summary>
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>
    /// What the stand-in's ads share: loading and the events of every kind of ad.
    /// </summary>
    public abstract class AdBase
    {
        protected string unitId;
        bool loaded, destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        protected void Load()
        {
            loaded = false;
            string id = unitId;
            PlayerLoop.Later(() =>
            {
                if (destroyed)
                {
                    return;
                }
                string error = string.IsNullOrEmpty(id) ? "Invalid request: empty ad unit id" : Application.internetReachability == NetworkReachability.NotReachable ? "Network error" : null;
                loaded = error == null;
                if (loaded)
                {
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = error });
                }
            });
        }

        /// <summary>
        /// Opens the loaded ad; false, with nothing raised, when none is loaded.
        /// </summary>
        protected bool Open(string kind)
        {
            if (!loaded)
            {
                Console.WriteLine(string.Format("AdMob {0} {1} is not loaded", kind, unitId));
                return false;
            }
            loaded = false;
            Console.WriteLine(string.Format("AdMob {0} {1} shown", kind, unitId));
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            return true;
        }

        protected void Close()
        {
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected void MarkDestroyed()
        {
            destroyed = true;
        }
    }

    public class BannerView : AdBase
    {
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            unitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Load();
        }

        public void Show()
        {
            Console.WriteLine(string.Format("AdMob banner {0} shown at the {1}", unitId, position));
        }

        public void Hide()
        {
            Console.WriteLine(string.Format("AdMob banner {0} hidden", unitId));
        }

        public void Destroy()
        {
            MarkDestroyed();
            Console.WriteLine(string.Format("AdMob banner {0} destroyed", unitId));
        }
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId)
        {
            unitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Load();
        }

        public void Destroy()
        {
            MarkDestroyed();
        }

        public void Show()
        {
            // Closes right after opening with no user action; the SDK raises OnAdClosed only when
            // the user dismisses the ad.
            if (Open("interstitial"))
            {
                Close();
            }
        }
    }

    public class RewardBasedVideoAd : AdBase
    {
        static RewardBasedVideoAd instance;

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public static RewardBasedVideoAd Instance => instance = instance ?? new RewardBasedVideoAd();

        internal static void Reset()
        {
            instance = null;
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            unitId = adUnitId;
            Load();
        }

        public void Show()
        {
            if (Open("rewarded video"))
            {
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                // The reward is fixed here; the SDK takes the reward type and amount from the ad
                // unit's settings.
                OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
                Close();
            }
        }
    }
}
