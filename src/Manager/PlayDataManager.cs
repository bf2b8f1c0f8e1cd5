using UnityEngine;

using Manager;

namespace Manager {
	/// <summary>
	///  データ管理
	/// </summary>
	public class PlayDataManager : Singleton<PlayDataManager> {

		protected PlayDataManager() {}

		/// <summary>
		/// Marks whether an unfinished board is saved. A missing key reads as false.
		/// </summary>
		public bool IsPlayData {
			get {
				if (!PlayerPrefs.HasKey ("is_playdata")) return false;
				return PlayerPrefs.GetInt ("is_playdata") == 1;
			}
			set {
				PlayerPrefs.SetInt ("is_playdata", value ? 1 : 0);
				PlayerPrefs.Save ();
				// Clearing the flag wipes the nine saved rows, the score and the cat position, so
				// GetCatColumn returns null afterwards.
				if (!value) {
					for (int i = 0; i < PlayController.MAX_CIRCLE_IN_ROW; i++) {
						SetFiledStatus (new Circle.kStatus[] {}, i);
					}
					PlayerPrefs.DeleteKey ("before_score");
					PlayerPrefs.DeleteKey ("before_cat_colmun_row");
					PlayerPrefs.DeleteKey ("before_cat_colmun_line");
				}
			}
		}

		/// <summary>
		/// Each row is stored under "filed_block_types_" plus its index. The ints are cast back to
		/// enum values as they were stored.
		/// </summary>
		public Circle.kStatus[] GetFiledStatus(int row) {
			var vals = PlayerPrefsX.GetIntArray ("filed_block_types_" + row);
			var types = new Circle.kStatus[vals.Length];
			for (int i = 0; i < vals.Length; i++) {
				types [i] = (Circle.kStatus)vals [i];
			}
			return types;
		}
		public void SetFiledStatus(Circle.kStatus[] statuses, int row) {
			int[] vals = new int[statuses.Length];
			for (int i = 0; i < statuses.Length; i++) {
				vals [i] = (int)statuses [i];
			}
			// Not saved here. The next PlayerPrefs.Save() call, such as in SetScore, writes it
			// out.
			PlayerPrefsX.SetIntArray ("filed_block_types_" + row, vals);
		}

		public int GetScore() {
			if (!PlayerPrefs.HasKey ("before_score")) return 0;
			return PlayerPrefs.GetInt ("before_score");
		}
		public void SetScore(int score) {
			PlayerPrefs.SetInt ("before_score", score);
			PlayerPrefs.Save ();
		}

		public Column GetCatColumn() {
			// Both keys must exist, or there is no cat position to restore.
			if (!PlayerPrefs.HasKey ("before_cat_colmun_row") || !PlayerPrefs.HasKey ("before_cat_colmun_line")) {
				return null;
			}
			return new Column (PlayerPrefs.GetInt ("before_cat_colmun_row"), PlayerPrefs.GetInt ("before_cat_colmun_line"));
		}
		public void SetCatColumn(Column column) {
			PlayerPrefs.SetInt ("before_cat_colmun_row", column.row);
			PlayerPrefs.SetInt ("before_cat_colmun_line", column.line);
			PlayerPrefs.Save ();

		}
	}

}
