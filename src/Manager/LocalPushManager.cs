/*
 * Static iOS local-push scheduling entry points; both bodies are empty, so calls do nothing.
 */
using UnityEngine;

namespace Manager {
	/// <summary>
	///  LocalPushManager
	/// </summary>
	public class LocalPushManager {
		
		protected LocalPushManager() {}

		private static void SetLocalPushiOS(int hour, string msg) {
		}

		public static void LocalPushScheduleIOS() {	
		}
	}
	
}
