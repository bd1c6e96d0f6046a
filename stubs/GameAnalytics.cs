// Stand-in for GameAnalytics (GameAnalyticsSDK): Initialize is only recorded; nothing is sent.
namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static bool initialized;
        public static void Initialize() { initialized = true; }
    }
}
