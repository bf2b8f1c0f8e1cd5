/*
 * Keeps user settings and history in PlayerPrefs: first-launch, volume, first-best-score and
 * review flags stored as 0/1 ints, two countdowns that pace ads, and a score list of at most ten
 * entries sorted from highest to lowest. FirstTitleScene lives only in memory. getBestScore relies
 * on setScore keeping the list in descending order.
 */
using UnityEngine;
using System;
using Manager;

namespace Manager {
	/// <summary>
	///  ユーザデータ保存管理
	/// </summary>
	public class UserDataManager : Singleton<UserDataManager> {

		/// <summary>
		/// ランキング記録最大数
		/// </summary>
		public const int MAX_COUNT_SCORES = 10;

		protected UserDataManager() {}

		/// <summary>
		///  初回起動
		/// </summary>
		public bool FirstLaunch {
			get {
				// These flags read as true when their key is missing, except AlreadyReview, which
				// reads as false.
				if (!PlayerPrefs.HasKey (PlayerPrefKeys.FirstLaunch)) return true;
				return PlayerPrefs.GetInt (PlayerPrefKeys.FirstLaunch) == 1;
			}
			set {
				PlayerPrefs.SetInt (PlayerPrefKeys.FirstLaunch, value ? 1 : 0);
				PlayerPrefs.Save ();
			}
		}

		/// <summary>
		///  タイトル画面初回起動
		/// </summary>
		public bool FirstTitleScene = true;

		/// <summary>
		///  Volume
		/// </summary>
		public bool Volume {
			get {
				if (!PlayerPrefs.HasKey (PlayerPrefKeys.Volume)) return true;
				return PlayerPrefs.GetInt (PlayerPrefKeys.Volume) == 1;
			}
			set {
				PlayerPrefs.SetInt (PlayerPrefKeys.Volume, value ? 1 : 0);
				PlayerPrefs.Save ();
			}
		}

		/// <summary>
		///  スコア最初のベスト
		/// </summary>
		public bool FirstBestScore {
			get {
				if (!PlayerPrefs.HasKey (PlayerPrefKeys.FirstBestScore)) return true;
				return PlayerPrefs.GetInt (PlayerPrefKeys.FirstBestScore) == 1;
			}
			set {
				PlayerPrefs.SetInt (PlayerPrefKeys.FirstBestScore, value ? 1 : 0);
				PlayerPrefs.Save ();
			}
		}

		/// <summary>
		///  レビュー済みかどうか
		/// </summary>
		public bool AlreadyReview {
			get {
				if (!PlayerPrefs.HasKey (PlayerPrefKeys.AlreadyReview)) return false;
				return PlayerPrefs.GetInt (PlayerPrefKeys.AlreadyReview) == 1;
			}
			set {
				PlayerPrefs.SetInt (PlayerPrefKeys.AlreadyReview, value ? 1 : 0);
				PlayerPrefs.Save ();
			}
		}

		/// <summary>
		///  インタースティシャル 表示
		/// </summary>
		public bool NeedShowInterstitial() {
			// Counts down from 2 across calls and returns true on every second call: the first
			// call stores 1 and returns false, and the second reaches 0, returns true and stores 2
			// again.
			int count = 2;
			if (PlayerPrefs.HasKey (PlayerPrefKeys.InterstitialCount)) {
				count = PlayerPrefs.GetInt (PlayerPrefKeys.InterstitialCount);
			}
			count--;
			var b = count < 1;
			if (b) {
				count = 2;
			}
			PlayerPrefs.SetInt (PlayerPrefKeys.InterstitialCount, count);
			return b;
		}

		/// <summary>
		///  自社枠ad 表示
		/// </summary>
		public bool NeedShowHouseAd() {
			// The same countdown with a period of 3, so calls return false, false, true, and then
			// repeat.
			int count = 3;
			if (PlayerPrefs.HasKey (PlayerPrefKeys.HouseAdCount)) {
				count = PlayerPrefs.GetInt (PlayerPrefKeys.HouseAdCount);
			}
			count--;
			var b = count < 1;
			if (b) {
				count = 3;
			}
			PlayerPrefs.SetInt (PlayerPrefKeys.HouseAdCount, count);
			return b;
		}


		/// <summary>
		/// ランキングを取得する
		/// </summary>
		public int[] getScores() {
			return PlayerPrefsX.GetIntArray(PlayerPrefKeys.Scores);
		}

		public int getBestScore() {
			var scores = getScores ();
			if (scores.Length > 0) {
				// Index 0 holds the highest score because setScore stores the list in descending
				// order; an empty list gives 0.
				return scores [0];
			}
			return 0;
		}

		/// <summary>
		/// ランキング値を追加する
		/// </summary>
		public bool setScore(int score) {
			bool isBest = true;          // ベスト更新

			//呼び出し
			int[] scores = getScores() ;
			int count = scores.Length;

			if (count > 0) {
				// A score counts as best only if it is strictly greater than the current top, so a
				// tie is not a new best; the first score ever is always best.
				isBest = score > scores[0];        // 最大値と比較
			}

			// 配列にサイズ変更
			System.Array.Resize (ref scores, count + 1);

			// 値を入れる
			scores[count] = score;

			// ソートする
			System.Array.Sort (scores); //昇順
			// Sorting ascending and then reversing gives descending order; for example, [5,3] plus
			// 7 becomes [3,5,7], then [7,5,3].
			System.Array.Reverse (scores);

			// Only the top MAX_COUNT_SCORES entries are kept, so the lowest eleventh value is
			// dropped, even if it is the score just added.
			if (scores.Length > MAX_COUNT_SCORES) {
				System.Array.Resize (ref scores, MAX_COUNT_SCORES);//10がランキングの最大数
			}
			PlayerPrefsX.SetIntArray (PlayerPrefKeys.Scores, scores);
			return isBest;
		}

	}
}
