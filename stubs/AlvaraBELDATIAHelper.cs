// Stand-in for the ad service helper and its listener: media (rewarded video) and interstitials are
// always loaded. As a native SDK calls back into the game by name, it sets Beldatia.interstitialReady
// when an interstitial loads, and a shown video calls Beldatia.GiveReward then
// Beldatia.CloseRewardVideo; a shown interstitial calls Beldatia.CloseInterstitial and loads the next.
// Banners are only recorded. No ad is fetched or shown.
using System;
using System.Linq;
using System.Reflection;

public sealed class AlvaraBELDATIAHelper
{
    public static AlvaraBELDATIAHelper Instance { get; private set; } = new AlvaraBELDATIAHelper();

    public bool bannerShown;

    AlvaraBELDATIAHelper() { LoadInterstitial(); }

    static Type Listener
    {
        get { return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("Beldatia")).First(t => t != null); }
    }

    static void SendToListener(string method) { Listener.GetMethod(method, BindingFlags.Public | BindingFlags.Static).Invoke(null, null); }

    static void LoadInterstitial() { Listener.GetField("interstitialReady").SetValue(null, true); }

    public bool GetRotaIsMediaPrepared { get { return true; } }

    public void ShowMedia()
    {
        SendToListener("GiveReward");
        SendToListener("CloseRewardVideo");
    }

    public void ShowInterstitialAD()
    {
        SendToListener("CloseInterstitial");
        LoadInterstitial();
    }

    public void ShowBannel(bool show) { bannerShown = show; }

    public void DismissBanner() { bannerShown = false; }
}
