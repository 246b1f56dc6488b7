// Stand-in for the AppsFlyer SDK (install tracking): there is no tracking here; the dev key it is
// given is only held, the app ID dropped.
public class AppsFlyer
{
    public static string AppsFlyerKey { get; private set; }

    public static void setAppsFlyerKey(string key)
    {
        AppsFlyerKey = key;
    }

    public static void setAppID(string appleAppId)
    {
    }
}
