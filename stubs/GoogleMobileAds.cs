// Stand-in for the Google Mobile Ads plug-in (an ad service is not rebuilt): prints what it is asked; every ad
// loads, and an interstitial is closed by the user as soon as it is shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        private readonly string mUnitId;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string unitId, AdSize size, AdPosition position) { mUnitId = unitId; }
        public void LoadAd(AdRequest request) { Debug.Log("[admob] banner loaded " + mUnitId); }
        public void Show() { Debug.Log("[admob] banner shown"); }
        public void Hide() { Debug.Log("[admob] banner hidden"); }
    }

    public class InterstitialAd
    {
        private readonly string mUnitId;
        private bool mLoaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string unitId) { mUnitId = unitId; }

        public void LoadAd(AdRequest request)
        {
            mLoaded = true;
            Debug.Log("[admob] interstitial loaded " + mUnitId);
        }

        public bool IsLoaded() { return mLoaded; }

        /// <summary>
        /// Unlike the real SDK, which raises OnAdClosed only when the user dismisses the ad, this
        /// stub raises it at once from inside Show.
        /// </summary>
        public void Show()
        {
            Debug.Log("[admob] interstitial shown, closed by the user");
            mLoaded = false;
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            mLoaded = false;
            Debug.Log("[admob] interstitial destroyed " + mUnitId);
        }
    }
}
