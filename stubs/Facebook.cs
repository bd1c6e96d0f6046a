// Stand-in for the Facebook SDK (Facebook.Unity): Init calls back at once; app events are recorded in
// FB.loggedEvents. Nothing is sent.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static List<string> loggedEvents = new List<string>();
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp() { loggedEvents.Add("activate_app"); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null) { loggedEvents.Add(logEvent); }
    }
}
