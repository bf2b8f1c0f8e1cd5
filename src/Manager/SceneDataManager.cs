/*
 * Holds values passed between scenes in memory only: the last score, and how the current scene was
 * reached, which starts as None.
 */
using UnityEngine;

using Manager;

namespace Manager {
	/// <summary>
	///  データ扱う系
	/// </summary>
	public class SceneDataManager : Singleton<SceneDataManager> {

		private int _mScore;

		public int Score {
			get { return _mScore; }
			set { _mScore = value; }
		}
			

		public enum kFromScene {
			Push,
			Replace,
			None
		}
		private kFromScene _mFromScene = kFromScene.None;
		public kFromScene FromScene {
			get { return _mFromScene; }
			set { _mFromScene = value; }
		}



		protected SceneDataManager() {}

	}

}
