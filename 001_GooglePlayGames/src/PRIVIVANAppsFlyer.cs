/*
 * Sets the AppsFlyer key and app ID when this component starts.
 */
using UnityEngine;

public class PRIVIVANAppsFlyer : MonoBehaviour
{
    void Start()
    {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
    }
}
