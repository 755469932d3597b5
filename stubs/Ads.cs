// Stand-in for the ad SDKs: Google Mobile Ads (GoogleMobileAds.Api, old interstitial API)
// and the Facebook Audience Network (AudienceNetwork).
// No ad is ever filled: Audience Network's LoadAd reports "No fill" at once (synchronously) through its
// failure delegate, AdMob's does nothing; IsLoaded() is false, Show does nothing. Only the members the game
// calls are here.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public Builder()
            {
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class InterstitialAd
    {
        // Never raised: no ad is ever filled, shown or closed, and LoadAd does nothing.
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public bool IsLoaded()
        {
            return false;
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
        }

        public void Destroy()
        {
        }
    }
}

namespace AudienceNetwork
{
    public class InterstitialAd : IDisposable
    {
        // Never called: no ad is ever filled, shown or clicked.
        public Action InterstitialAdDidLoad;
        public Action InterstitialAdWillLogImpression;
        public Action InterstitialAdDidClick;
        public Action InterstitialAdDidClose;

        // Called by every LoadAd.
        public Action<string> InterstitialAdDidFailWithError;

        public InterstitialAd(string placementId)
        {
        }

        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
            if (InterstitialAdDidFailWithError != null)
            {
                InterstitialAdDidFailWithError("No fill");
            }
        }

        public void Show()
        {
        }

        public void Dispose()
        {
        }
    }
}
