/*
 * Calls the static presentRanking method of a Java class through Unity's Android bridge.
 */
using UnityEngine;

namespace Kayac.Lobi.SDK
{
    public class LobiRankingBridge
    {
        public static void PresentRanking()
        {
            AndroidJavaClass lobi_bridge = new AndroidJavaClass("com.kayac.lobi.sdk.ranking.unity.LobiRankingBridge");
            lobi_bridge.CallStatic("presentRanking");
        }
    }
}
