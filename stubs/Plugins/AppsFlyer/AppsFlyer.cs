// Stand-in for the AppsFlyer SDK (install tracking): there is no tracking here; the keys it is
// given are only held.
public class AppsFlyer
{
    public static string AppsFlyerKey { get; private set; }
    public static string AppID { get; private set; }

    public static void setAppsFlyerKey(string key)
    {
        AppsFlyerKey = key;
    }

    public static void setAppID(string appleAppId)
    {
        AppID = appleAppId;
    }
}
