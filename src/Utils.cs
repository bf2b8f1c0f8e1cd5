using UnityEngine;

/// <summary>
///  端末判定
/// </summary>
public class Utils
{
	// 3.5インチ (640x960, 2:3)
	public static bool is3_5Inch()
	{
		return Screen.width * 3 == Screen.height * 2;
	}

	// iPad (768x1024, 1536x2048, 3:4)
	public static bool isIPad()
	{
		return Screen.width * 4 == Screen.height * 3;
	}
}
