// Stand-in for the AppsFlyer tracker: the app id and dev key it is started with are recorded; nothing
// is tracked or sent.
public static class AppsFlyer
{
    public static string appID, devKey;

    public static void setAppID(string appleAppId) { appID = appleAppId; }

    public static void init(string key, string callbackObjectName) { devKey = key; }
}
