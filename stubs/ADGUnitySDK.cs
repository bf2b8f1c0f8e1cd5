// Stand-in for the ADG ad plug-in (an ad service is not rebuilt): prints what it is asked.
using UnityEngine;

public class ADGUnitySDK
{
    public static string IOSLocationID;
    public static string AndroidLocationID;
    public static string AdType;
    public static string Horizontal;
    public static string Vertical;
    public static int[] Margin;
    public static string MessageObjName;

    public static void initADG() { Debug.Log("[adg] init " + AdType + " " + Horizontal + " " + Vertical); }
    public static bool canCallADG() { return true; }
    public static void showADG() { Debug.Log("[adg] show"); }
    public static void hideADG() { Debug.Log("[adg] hide"); }
    public static void pauseADG() { Debug.Log("[adg] pause"); }
    public static void resumeADG() { Debug.Log("[adg] resume"); }
    public static void changeMarginADG(int[] margin) { Debug.Log("[adg] margin " + string.Join(",", margin)); }
}
