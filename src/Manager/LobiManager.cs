/*
 * Wraps the ranking SDK bridges. Setup signs the player up once with a default guest name,
 * ShowRanking opens the ranking screen, and SendScore posts a score under the "score" key only
 * when the core bridge reports ready. Replies go to the callback methods named alongside this
 * object's name, and those methods only log the messages.
 */
using UnityEngine;
using Kayac.Lobi.SDK;

namespace Manager {
	/// <summary>
	///  LobiManager
	/// </summary>
	public class LobiManager : Singleton<LobiManager> {

		private bool _mIsSetup;

		protected LobiManager() {}

		/// <summary>
		/// Setup
		/// </summary>
		public void Setup() {
			if (_mIsSetup) return;

			_mIsSetup = true;

			LobiCoreAPIBridge.SignupWithBaseName(name, "SignupWithBaseNameCallback", "ゲストさん");
		}

		/// <summary>
		///  showRanking
		/// </summary>
		public void ShowRanking() {
			LobiRankingBridge.PresentRanking();
		}

		/// <summary>
		///  SendScore
		/// </summary>
		public void SendScore(int score) {
			Debug.Log ("SCORE ======== " + score);
			if (LobiCoreBridge.IsReady()) {
				LobiRankingAPIBridge.SendRanking (name, "SendRankingCallback", "score", score);
			}
		}

		private void SignupWithBaseNameCallback (string message) {
			Debug.Log ("============== SignupWithBaseNameCallback");
			Debug.Log (message);
		}

		private void SendRankingCallback (string message) {
			Debug.Log ("============ SendRankingCallback");
			Debug.Log (message);
		}
	}
}
