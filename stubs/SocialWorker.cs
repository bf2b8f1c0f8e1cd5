// Stand-in for the SocialWorker share plug-in (the device's share sheet is not rebuilt): prints the message and
// answers Success.
using System;
using UnityEngine;

namespace SWorker
{
    public enum SocialWorkerResult
    {
        Success,
        NotAvailable,
        Error
    }

    public class SocialWorker
    {
        public static void CreateChooser(string message, string imagePath, Action<SocialWorkerResult> onResult)
        {
            Debug.Log("[share] " + message);
            onResult(SocialWorkerResult.Success);
        }
    }
}
