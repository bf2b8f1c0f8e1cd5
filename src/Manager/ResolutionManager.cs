/*
 * Reads the screen height and width once, when the singleton is constructed, so later screen size
 * changes don't show up here.
 */
using UnityEngine;

namespace Manager {
	/// <summary>
	///  解像度設定
	/// </summary>
	public class ResolutionManager : Singleton<ResolutionManager> {

		public int screenHeight { get; private set; }
		public int screenWidth  { get; private set; }

		protected ResolutionManager() { setup(); }

		private void setup() {
			screenHeight = UnityEngine.Screen.height;
			screenWidth  = UnityEngine.Screen.width;
		}
	}

}
