/*
 * Loads rank icon and ranking cell background sprites by number from Resources and returns a copy;
 * for example, rank 2 loads "Rank/icon_2".
 */
using UnityEngine;

namespace Manager {
	/// <summary>
	///  スプライト管理
	/// </summary>
	public class SpriteManager : Singleton<SpriteManager> {

		protected SpriteManager() {}
		public UnityEngine.Sprite GetRankIcon(int rank) {
			return Object.Instantiate<UnityEngine.Sprite>(Resources.Load<UnityEngine.Sprite>("Rank/icon_"+rank));
		}

		public UnityEngine.Sprite GetRankingCellBg(int no) {
			return Object.Instantiate<UnityEngine.Sprite>(Resources.Load<UnityEngine.Sprite>("Rank/bg_cell_"+no));
		}

	}

}
