/*
 * Static front for ads and analytics: it routes banner, interstitial and rewarded-video requests
 * to AlvaraBELDATIAHelper.Instance, logs Facebook app events for shown interstitials, granted
 * rewards and level milestones, and restarts the game's smashing when an ad closes. A reward is
 * granted in two halves that may arrive in either order: GiveReward marks it earned and
 * CloseRewardVideo marks the video closed, and allowRewardGive becomes true once both have
 * happened. Interstitials show only after interstitialReady has been set elsewhere, and each show
 * clears that flag.
 */
using UnityEngine;
using Facebook.Unity;
using Facebook;
public class Beldatia : MonoBehaviour {

    public static string activeReward = string.Empty;
    public static System.DateTime interstitialLastCalled;
    public static double secondsLimitInterstitial = 30;
    public static double secondsFirstEver;

    public static bool shouldSetFirstOpen;

    public static bool hasGiven;
    public static bool hasClosed;
    public static bool allowRewardGive;
    public static bool SafeIsRewardReady = false;
    

    private static string currentChannel;
    private static string currentBanner;
    private static string currentInterstitial;
    private static string currentReward;

    private static string iosChannel = "IOS_CHANNEL_ID";
    private static string androidChannel = "ANDROID_CHANNEL_ID";

    private static string iosBanner = "IOS_BANNER_ID";
    private static string androidBanner = "ANDROID_BANNER_ID";

    private static string iosInterstitial = "IOS_INTERSTITIAL_ID";
    private static string androidInterstitial = "ANDROID_INTERSTITIAL_ID";

    private static string iosReward = "IOS_REWARD_ID";
    private static string androidReward = "ANDROID_REWARD_ID";

    public static bool interstitialReady = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static void Setup()
    {
        currentChannel = androidChannel;
    }

    public static void RemoveAds()
    {
        RemoveBanner();
    }

    public static void LoadBanner()
    {
        AlvaraBELDATIAHelper.Instance.ShowBannel(true);
    }

    public static void RemoveBanner() 
    {
        AlvaraBELDATIAHelper.Instance.DismissBanner();
    }

    public static void ShowInterstitial()
    {
        if (IsInterstitialReady)
        {
            // Clearing the flag before showing means a second call does nothing until something
            // sets interstitialReady again.
            interstitialReady = false;
            FB.LogAppEvent("ad_interstitial", 1);
            AlvaraBELDATIAHelper.Instance.ShowInterstitialAD();
        }
    }

    public static void CloseInterstitial()
    {
        secondsFirstEver = 0;
        interstitialLastCalled = System.DateTime.UtcNow;
        gv.core.smashManager.BeginSmashing();
    }

    public static void ShowRewardVideo() 
    {
        // The three flags are reset even when no video is ready, so an earlier reward cannot carry
        // over into this one.
        hasGiven = false;
        hasClosed = false;
        allowRewardGive = false;

        if (IsRewardReady)
        {
            // Audio and time scale stay frozen while the video plays; CloseRewardVideo undoes
            // both, restoring audio only if the saved settings have audio enabled.
            AudioListener.pause = true;

            Time.timeScale = 0;

            AlvaraBELDATIAHelper.Instance.ShowMedia();
        }
    }

    public static void CloseRewardVideo()
    {
        Time.timeScale = 1;
        hasClosed = true;

        if (pd.saveData.audioEnabled)
        {
            AudioListener.pause = false;
        }

        // If the reward callback already fired, the reward is allowed now; otherwise GiveReward
        // allows it when it arrives later.
        if (hasGiven) 
        {
            FB.LogAppEvent("ad_reward_video", 1);
            


            allowRewardGive = true;
        }

        gv.core.smashManager.BeginSmashing();
    }

    public static void GiveReward() 
    {
        hasGiven = true;
        if (hasClosed) 
        {
            allowRewardGive = true;
        }
    }

    public static void CheckRewardReady()
    {
        // Copies readiness into a plain static field so it can be read later without going through
        // the helper instance.
        SafeIsRewardReady = IsRewardReady;
    }

    public static bool IsRewardReady
    {
        get
        {
            return AlvaraBELDATIAHelper.Instance.GetRotaIsMediaPrepared;
        }
    }

    public static bool IsInterstitialReady
    {
        get
        {
            return interstitialReady;
        }
    }

    public static void AlvaraPromoWindowVideoLoadSuccessEvent(string type)
    {
    }


    public static void ShowWindow() 
    {
    }

    public static void RemoveWindow() 
    {
    }

    public static void TrackLevel(int lvl)
    {
        // Milestone events are named one higher than lvl: 9 logs level_achieved_10, 19 logs 20, 49
        // logs 50, 99 logs 100; any other value logs nothing.
        if (lvl == 9)
        {
            FB.LogAppEvent("level_achieved_10", 1);
        }
        if (lvl == 19)
        {
            FB.LogAppEvent("level_achieved_20", 1);
        }
        if (lvl == 49)
        {
            FB.LogAppEvent("level_achieved_50", 1);
        }
        if (lvl == 99)
        {
            FB.LogAppEvent("level_achieved_100", 1);
        }
    }
}
