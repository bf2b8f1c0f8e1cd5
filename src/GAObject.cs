/*
 * Holds label constants for analytics screens and events and passes them to a GoogleAnalyticsV4
 * component. The static senders search for this object on every call and do nothing if none
 * exists.
 */
using UnityEngine;

public class GAObject : MonoBehaviour
{
	public const string SCREEN_TITLE   = "タイトル";
	public const string SCREEN_PLAY    = "プレイ";
	public const string SCREEN_RESULT  = "結果";
	public const string SCREEN_RANKING = "ランキング";
	public const string SCREEN_HELP    = "ヘルプ";

	public const string CATEGORY_POPUP  = "ポップアップ";
	public const string CATEGORY_LAUNCH = "起動時";

	public const string ACTION_REVIEW = "レビュー";
	public const string ACTION_SHARE  = "シェア";
	public const string ACTION_BEST   = "ベストスコア";

	public const string LABEL_YES = "はい";
	public const string LABEL_NO  = "いいえ";

	public GoogleAnalyticsV4 mGa;

	void Awake()
	{
		// Kept across scene loads so the static senders still find it in later scenes.
		DontDestroyOnLoad(transform.gameObject);
	}

	static private GAObject FindGAObject()
	{
		return FindObjectOfType<GAObject>();
	}

	static public void SendScreenView(string view)
	{
		GAObject gaObj = FindGAObject();

		if (gaObj == null)
		{
			return;
		}
		
		gaObj.mGa.LogScreen(view);
	}

	static public void SendEvent(string category, string action, string label = "-")
	{
		GAObject gaObj = FindGAObject();
		
		if (gaObj == null)
		{
			return;
		}
		
		// Every event is logged with a value of 1.
		gaObj.mGa.LogEvent(category, action, label, 1);
	}
}
