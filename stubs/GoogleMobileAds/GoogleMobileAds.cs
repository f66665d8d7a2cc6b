// Stand-in for the Google Mobile Ads (AdMob) SDK: every request loads at once, a show prints what was shown, a rewarded video rewards.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public bool IsShowing { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);

        public void Show()
        {
            if (!IsShowing)
                Debug.Log("AD: banner shown");
            IsShowing = true;
        }

        public void Hide()
        {
            if (IsShowing)
                Debug.Log("AD: banner hidden");
            IsShowing = false;
        }
    }

    /// <summary>An ad that loads at once when requested and shows once per load.</summary>
    public abstract class LoadableAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public bool IsLoaded() => loaded;

        protected void Load()
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>False when nothing is loaded; otherwise the load is used up and must be requested again.</summary>
        protected bool Use()
        {
            bool was = loaded;
            loaded = false;
            return was;
        }
    }

    public class InterstitialAd : LoadableAd
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request) => Load();

        public void Show()
        {
            if (Use())
                Debug.Log("AD: interstitial shown");
        }
    }

    public class RewardBasedVideoAd : LoadableAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId) => Load();

        // The video is watched to the end: opened, started, rewarded, closed.
        public void Show()
        {
            if (!Use())
                return;
            Debug.Log("AD: rewarded video shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
