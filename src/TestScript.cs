/*
 * Sets a registration id on the AdManager singleton in Awake and sends an ad request in Start,
 * logging a warning if no manager was obtained.
 */
using UnityEngine;

public class TestScript : MonoBehaviour
{
    AdManager adManager;

    // Use this for initialization
    void Awake()
    {
        this.adManager = AdManager.Instance;

        adManager.AdRegistrationId = "YOUR_TEST_AD_REGISTRATION_ID";
    }

    // Use this for initialization
    void Start ()
    {
        AdRequest();
    }

    public void AdRequest()
    {
        if (adManager != null)
        {
            adManager.SendAdRequest();
        }
        else
        {
            // Log
            Debug.LogWarning("Ad Manager is not ready!");
        }
    }
}
