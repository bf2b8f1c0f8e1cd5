// Stand-in for the Lobi SDK and its ranking server (a sign-in and ranking service is not rebuilt): sign-up always
// succeeds, the best score sent is kept in memory, and replies go back by SendMessage to the named object.
using System.Collections.Generic;
using UnityEngine;

namespace Kayac.Lobi.SDK
{
    public class LobiCoreBridge
    {
        internal static bool sReady;
        public static bool IsReady() { return sReady; }
    }

    public class LobiCoreAPIBridge
    {
        public static void SignupWithBaseName(string gameObjectName, string callbackMethodName, string baseName)
        {
            LobiCoreBridge.sReady = true;
            Debug.Log("[lobi] signed up as " + baseName);
            LobiRankingAPIBridge.Reply(gameObjectName, callbackMethodName, "{\"name\":\"" + baseName + "\"}");
        }
    }

    public class LobiRankingAPIBridge
    {
        internal static readonly Dictionary<string, long> sBest = new Dictionary<string, long>();

        public static void SendRanking(string gameObjectName, string callbackMethodName, string rankingId, long score)
        {
            if (!sBest.ContainsKey(rankingId) || sBest[rankingId] < score) sBest[rankingId] = score;
            LobiRankingAPIBridge.Reply(gameObjectName, callbackMethodName, "{\"ranking\":\"" + rankingId + "\",\"score\":" + score + "}");
        }

        internal static void Reply(string gameObjectName, string callbackMethodName, string message)
        {
            GameObject target = GameObject.Find(gameObjectName);
            if (target != null) target.SendMessage(callbackMethodName, message);
        }
    }
}

namespace com.kayac.lobi.sdk.ranking.unity
{
    // The Java side that Kayac.Lobi.SDK.LobiRankingBridge reaches through AndroidJavaClass.
    public class LobiRankingBridge
    {
        public static void presentRanking()
        {
            Debug.Log("[lobi] ranking");
            foreach (KeyValuePair<string, long> best in Kayac.Lobi.SDK.LobiRankingAPIBridge.sBest) Debug.Log("[lobi]   " + best.Key + ": " + best.Value);
        }
    }
}
