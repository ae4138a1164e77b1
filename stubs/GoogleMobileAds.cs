// Stand-in for the Google Mobile Ads (AdMob) plug-in, GoogleMobileAds.Api, which can't be had here.
// No ad service is rebuilt: a load succeeds at once, and a shown ad only prints that it was shown.
using System;
using UnityEngine;

#pragma warning disable CS0067 // the events that no stand-in raises: nothing is failed, clicked or rewarded here

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    /// <summary>The events and their raising that the banner, the interstitial and the rewarded video share.</summary>
    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Loaded is called straight from LoadAd, so OnAdLoaded fires before LoadAd returns, unlike
        /// the plug-in, where loading is asynchronous and the event comes later.
        /// </summary>
        protected void Loaded(string kind)
        {
            Debug.Log("AdMob: " + kind + " loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        protected void Shown(string kind)
        {
            Debug.Log("AdMob: " + kind + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            // OnAdClosed follows OnAdOpening at once here; in the plug-in it fires only when the
            // user dismisses the ad.
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Loaded("banner");
        }

        public void Show()
        {
            Debug.Log("AdMob: banner shown");
        }

        public void Hide()
        {
            Debug.Log("AdMob: banner hidden");
        }
    }

    public class InterstitialAd : Ad
    {
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Loaded("interstitial");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Shown("interstitial");
        }

        public void Destroy()
        {
            loaded = false;
            Debug.Log("AdMob: interstitial destroyed");
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Loaded("rewarded video");
        }
    }
}
