/*
 * Loads and shows a bottom banner and an interstitial through the Google Mobile Ads API. Setup
 * runs once and requests the interstitial, then the banner. ShowBanner and HideBanner act only
 * once the banner exists, and ShowInterstitial shows only a loaded ad. Closing an interstitial
 * runs HandleAdClosed, which replaces it with a newly requested one, so ShowInterstitial can be
 * called again later.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GoogleMobileAds.Api;

namespace Manager {
	/// <summary>
	///  AdMobManager
	/// </summary>
	public class AdMobManager : Singleton<AdMobManager> {

		private bool _mIsSetup;
		private BannerView _mBannerView;
		private InterstitialAd _mInterstitial;

		/// <summary>
		/// Set true when an interstitial closes, and back to false when the next one is requested.
		/// </summary>
		private bool _mIsCloseInterstitial;

		protected AdMobManager() {}

		/// <summary>
		/// Setup
		/// </summary>
		public void Setup() {
			if (_mIsSetup) return;

			_mIsSetup = true;

			RequestInterstitial();
			RequestBanner();
		}

		/// <summary>
		/// バナー広告
		/// </summary>
		private void RequestBanner() {
			_mBannerView = new BannerView (AppData.ADMOB_BANNER_UNIT_ID, AdSize.Banner, AdPosition.Bottom);
			AdRequest request = new AdRequest.Builder ().AddTestDevice ("SIMULATOR").Build ();
			_mBannerView.LoadAd (request);

			_mBannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
		}

		public void ShowBanner() {
			if (_mBannerView != null) {
				_mBannerView.Show ();
			}
		}
			
		public void HideBanner() {
			if (_mBannerView != null) {
				_mBannerView.Hide ();
			}
		}

		/// <summary>
		/// インタステーシャル
		/// </summary>
		private void RequestInterstitial() {
			_mInterstitial = new InterstitialAd(AppData.ADMOB_INTERSTITIAL_UNIT_ID);
			AdRequest request = new AdRequest.Builder ().AddTestDevice ("SIMULATOR").Build ();
			_mInterstitial.LoadAd(request);
			// The handler is attached to each new instance, so HandleAdClosed detaches it before
			// destroying that ad.
			_mInterstitial.OnAdClosed += this.HandleAdClosed;

			_mIsCloseInterstitial = false;
		}

		public void ShowInterstitial() {
			// Setup must run first, because _mInterstitial stays null until RequestInterstitial
			// creates it.
			if (_mInterstitial.IsLoaded()) {
				_mInterstitial.Show();
			}
		}

		/// <summary>
		///  次のが用意できる
		/// </summary>
		public void HandleAdClosed(object sender, EventArgs e) {
			// An interstitial can be shown only once, so it is released and a new one is loaded after each close.
			_mIsCloseInterstitial = true;
			_mInterstitial.OnAdClosed -= this.HandleAdClosed;
			_mInterstitial.Destroy();
			this.RequestInterstitial();
		}

		public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
			print("Failed to load: " + args.Message);
		}

	}
}
