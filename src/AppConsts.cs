// アプリデータ
public class AppData
{
	// ストアレビューURL
	public const string REVIEW_URL = "http://goo.gl/LK3SAR";

	// シェアURL
	public const string SHARE_URL = "http://goo.gl/LK3SAR";
	// シェアお知らせ文言
	public const string SHARE_TEXT = "{0}匹捕まえました！あなたはもっと捕まえられる？「うちの白い猫を探してください！」 {1}";

	// 広告
	// admob
	// 【弊社】
	public const string ADMOB_BANNER_UNIT_ID = "YOUR_ADMOB_BANNER_UNIT_ID";

	// admob
	// 【弊社】
	public const string ADMOB_INTERSTITIAL_UNIT_ID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

	// adgASM矩形
	// 【弊社】
	public const string ADG_RECTANGLE_ID = "YOUR_ADG_RECTANGLE_ID";

	// アドマネージャー
	public const string AD_MANAGER_ID = "YOUR_AD_MANAGER_ID";
}

// PlayerPrefsのキー
public class PlayerPrefKeys
{
	// 初回起動
	public const string FirstLaunch = "first_launch";

	// 音量
	public const string Volume = "volume";

	// スコアログ
	public const string Scores = "scores";

	// 初回ベストスコア
	public const string FirstBestScore = "first_best_score";

	// レビュー済み
	public const string AlreadyReview = "already_review";

	// プレイデータ有無
	public const string IsPlayData = "is_playdata";

	// ブロックタイプ配列(ユーザー)
	public const string UserBlockTypes = "user_block_types";

	// ブロックタイプ配列(盤面)
	public const string FiledBlockTypes = "filed_block_types_";

	// 前回スコア(ベスト更新チェック用)
	public const string BeforeScore = "before_score";

	// 前回猫の列と行(ベスト更新チェック用)
	public const string BeforeCatColumnRow = "before_cat_colmun_row";

	// 前回猫の列と行(ベスト更新チェック用)
	public const string BeforeCatColumnLine = "before_cat_colmun_line";

	// ゲームオーバー回数
	public const string InterstitialCount = "interstitial_count";
	// (インステ)ゲームオーバー回数
	public const string HouseAdCount = "house_ad_count";

}

// シーン名
public class SceneNames
{
	// タイトルシーン
	public const string Title = "Title";
	// プレイシーン
	public const string Play = "Play";
	// リザルトシーン
	public const string Result = "Result";
	// ランキングシーン
	public const string Ranking = "Ranking";
	// ヘルプシーン
	public const string Help = "Help";

}

/// <summary>
/// Members are const, so their values are copied into calling code at compile time. Values and
/// member names differ in places, for example Block0 holds "Blocks0", so searches must use the
/// value.
/// </summary>
public class Tags
{
	// 選択ブロック０
	public const string Block0 = "Blocks0";
	// 配置ブロック
	public const string FiledBlock = "FiledBlock";
	// ドラッグ中ブロック
	public const string DraggingBlocks = "DraggingBlocks";
	// ユーザーブロックセル
	public const string UserBlocks = "UserBlocks";
	//-----------
	// ● ランク
	public const string TextRank = "TextRank";
	// ▲スコア
	public const string TextScore = "TextScore";
	// ▼ベスト
	public const string TextBest = "TextBest";
	// ▼画像
	public const string ImageIcon = "ImageIcon";
	// ▼画像（背景）
	public const string ImageBg = "ImageBg";
};
