/*
 * Drives a rectangle ad through the static ADGUnitySDK settings. Setup configures and initializes
 * the SDK once and leaves the ad hidden, and ShowRectangle and HideRectangle then toggle it by
 * resuming or pausing it and moving its bottom margin. All three return early on 3.5-inch devices
 * and iPads.
 */
using UnityEngine;

namespace Manager {
	/// <summary>
	///  ADGManager
	/// </summary>
	public class ADGManager : Singleton<ADGManager> {

		/// <summary>
		/// Set by the first Setup call that gets past the device check, so later calls don't
		/// initialize the SDK again.
		/// </summary>
		private bool _mIsSetup;


		protected ADGManager() {}

		/// <summary>
		/// Setup
		/// </summary>
		public void Setup() {

			if (Utils.is3_5Inch() || Utils.isIPad()) return;
			if (_mIsSetup) return;

			_mIsSetup = true;

			var iphone_screen_height = Singleton<ResolutionManager>.Instance.screenHeight;
			var iphone_screen_width  = Singleton<ResolutionManager>.Instance.screenWidth;
			var correct              = Singleton<ResolutionManager>.Instance.screenHeight / 1136f;

			var adg_banner_size = new Vector2 (300, 250); // 配信広告サイズ
			ADGUnitySDK.IOSLocationID         = "YOUR_ADG_LOCATION_ID";
			ADGUnitySDK.AndroidLocationID     = "YOUR_ADG_LOCATION_ID";
			ADGUnitySDK.AdType                = "RECT";
			ADGUnitySDK.Horizontal            = "CENTER";
			ADGUnitySDK.Vertical              = "BOTTOM";
			// HideRectangle reuses this bottom margin of twice the screen height, and
			// ShowRectangle replaces it with 180.
			ADGUnitySDK.Margin                = new int[]{0, 0, 0, UnityEngine.Screen.height * 2};
			ADGUnitySDK.MessageObjName        = string.Empty;

			ADGUnitySDK.initADG ();

			HideRectangle ();				
		}

		public void ShowRectangle() {
			if (Utils.is3_5Inch() || Utils.isIPad()) return;
			if (ADGUnitySDK.canCallADG ()) {
			}
			ADGUnitySDK.showADG ();
			ADGUnitySDK.resumeADG ();
			ADGUnitySDK.changeMarginADG (new int[]{0, 0, 0, 180});
		}

		public void HideRectangle() {
			if (Utils.is3_5Inch() || Utils.isIPad()) return;
			if (ADGUnitySDK.canCallADG ()) {
			}
			ADGUnitySDK.hideADG ();
			ADGUnitySDK.pauseADG ();
			ADGUnitySDK.changeMarginADG (new int[]{ 0, 0, 0, UnityEngine.Screen.height * 2});
		}

	}
}
