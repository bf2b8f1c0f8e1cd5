/*
 * Saves and restores an in-progress game in PlayerPrefs: a flag for whether saved play exists,
 * each row's circle statuses as an int array, the score, and the cat's row and line. Clearing the
 * flag also wipes the rows, score and cat position, which keeps the flag and those keys
 * consistent.
 */
using UnityEngine;

using Manager;

namespace Manager {
	/// <summary>
	///  データ管理
	/// </summary>
	public class PlayDataManager : Singleton<PlayDataManager> {

		protected PlayDataManager() {}

		public bool IsPlayData {
			get {
				// A missing key reads as no saved play.
				if (!PlayerPrefs.HasKey (PlayerPrefKeys.IsPlayData)) return false;
				return PlayerPrefs.GetInt (PlayerPrefKeys.IsPlayData) == 1;
			}
			set {
				PlayerPrefs.SetInt (PlayerPrefKeys.IsPlayData, value ? 1 : 0);
				PlayerPrefs.Save ();
				if (!value) {
					// Each of the MAX_CIRCLE_IN_ROW rows is overwritten with an empty status array
					// instead of being deleted.
					for (int i = 0; i < PlayController.MAX_CIRCLE_IN_ROW; i++) {
						SetFiledStatus (new Circle.kStatus[] {}, i);
					}
					PlayerPrefs.DeleteKey (PlayerPrefKeys.BeforeScore);
					PlayerPrefs.DeleteKey (PlayerPrefKeys.BeforeCatColumnRow);
					PlayerPrefs.DeleteKey (PlayerPrefKeys.BeforeCatColumnLine);
				}
			}
		}

		public Circle.kStatus[] GetFiledStatus(int row) {
			// Each row has its own key, the FiledBlockTypes prefix plus the row number, and stored
			// ints are cast straight back to enum values.
			var vals = PlayerPrefsX.GetIntArray (PlayerPrefKeys.FiledBlockTypes + row);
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
			PlayerPrefsX.SetIntArray (PlayerPrefKeys.FiledBlockTypes + row, vals);
		}

		public int GetScore() {
			if (!PlayerPrefs.HasKey (PlayerPrefKeys.BeforeScore)) return 0;
			return PlayerPrefs.GetInt (PlayerPrefKeys.BeforeScore);
		}
		public void SetScore(int score) {
			PlayerPrefs.SetInt (PlayerPrefKeys.BeforeScore, score);
			PlayerPrefs.Save ();
		}

		public Column GetCatColumn() {
			// Both keys must exist; otherwise null signals that there is no saved cat position.
			if (!PlayerPrefs.HasKey (PlayerPrefKeys.BeforeCatColumnRow) || !PlayerPrefs.HasKey (PlayerPrefKeys.BeforeCatColumnLine)) {
				return null;
			}
			return new Column (PlayerPrefs.GetInt (PlayerPrefKeys.BeforeCatColumnRow), PlayerPrefs.GetInt (PlayerPrefKeys.BeforeCatColumnLine));
		}
		/// <summary>
		/// Writes both coordinates and then saves, so GetCatColumn finds both keys afterwards.
		/// </summary>
		public void SetCatColumn(Column column) {
			PlayerPrefs.SetInt (PlayerPrefKeys.BeforeCatColumnRow, column.row);
			PlayerPrefs.SetInt (PlayerPrefKeys.BeforeCatColumnLine, column.line);
			PlayerPrefs.Save ();

		}
	}

}
