// Stand-in for the Google Analytics plug-in (an analytics service is not rebuilt): prints what it is asked to send.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogScreen(string title) { Debug.Log("[analytics] screen " + title); }

    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("[analytics] event " + category + " / " + action + " / " + label + " / " + value);
    }
}
