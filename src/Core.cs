/*
 * Runs the game's top-level lifecycle as a Unity MonoBehaviour. Awake starts the Facebook SDK.
 * Start picks a layout from the screen aspect, builds pooled audio sources, floating texts and
 * menu entries, and starts the store, ad and analytics services; LoadComplete then fixes zero save
 * values, chooses a language, sets up popups and begins smashing. After that, UI buttons route
 * through ButtonClick, rewarded-video results are picked up by Update polling
 * Beldatia.allowRewardGive, and gold in pd.saveData is the shared state that Update redraws
 * whenever it differs from oldGold. Pausing or quitting records the away time and saves, resuming
 * checks offline earnings and restarts smashing, and every Unity IAP listener callback is
 * forwarded to StoreCore.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using TMPro;
using MoreMountains.NiceVibrations;
using GameAnalyticsSDK;


public class Core : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Overwritten in Start by a component added at runtime, so any inspector value is replaced;
    /// DestroyAds later moves its camera and resets its rest position.
    /// </summary>
    public CamShakeSimple camShake;
    public GameObject MenuContainer;
    public GameObject MenuObjects;
    /// <summary>
    /// Computed by CreateEntries from the entry count; SetBasicMode shrinks the menu relative to
    /// it, so CreateEntries must run first, as it does in Start.
    /// </summary>
    float MenuObjectsWidth;
    public TextMeshProUGUI scoreTxt;
    public GameObject settingsBtn;
    public GameObject levelStuff;
    public TextMeshProUGUI tapToSmash;
    public GameObject cover;
    /// <summary>
    /// Reassigned in Start from the SmashManager on this same GameObject.
    /// </summary>
    public SmashManager smashManager;
    public TextMeshProUGUI lvlTxtRef;
    public TextMeshProUGUI lvlTxtLabel;
    public TextMeshProUGUI newItemAtLabel;
    public TextMeshProUGUI BlockLabel;
    public PolicyPopup policyPopup;
    public ProcessingPopup processingPopup;
    public AdComingPopup adComingPopup;
    public GameObject textSpamHolder;
    public GameObject smasherHolder;
    public GameObject wallLeft;
    public GameObject wallRight;
    public GameObject uiStuff;


    //CONFIG
    public FBRef fire;

    //MISC
    public bool adjustedForAds = false;
    /// <summary>
    /// Counts taps on the settingsDebug button; the sixth tap is the first where the count exceeds
    /// 5, and from then on each tap moves both debug texts to y -2.8.
    /// </summary>
    public int debugSettingsCount;

    //AUDIO
    public List<AudioSource> audioPool;
    /// <summary>
    /// Next index GetAudio hands out; it wraps to 0 so the pool is reused round-robin.
    /// </summary>
    public int audioEntriesLoc = 0;

    //SETTINGS
    public SettingsScreen settingsScreen;
    public bool shouldSetScore = false;

    //UNLOCK POPUP
    public GameObject unlockPopup;

    //OFFLINE POPUP
    public GameObject offlinePopup;
    /// <summary>
    /// Cached OfflinePopup component, fetched in Start before LoadComplete calls its Setup and
    /// before any offline check uses it.
    /// </summary>
    OfflinePopup offlineRef;


    //ENTRIES
    public bool isLoaded = false;
    /// <summary>
    /// Seven menu entries; each entry's index equals its EntryManager.myID, which AttemptBuy
    /// switches on.
    /// </summary>
    public List<BaseObj> entries;
    /// <summary>
    /// Ring of pooled floating texts reused by TriggerTextSpam; textSpamEntriesLoc is the next slot
    /// to use.
    /// </summary>
    List<TextSpammer> textSpamEntries;
    public int textSpamEntriesLoc = 0;
    /// <summary>
    /// Throttle for BigTap: set on each smash and cleared by UnlockTap 0.1 s later, so taps land at
    /// most once per 0.1 s.
    /// </summary>
    bool tapLocked = false;

    //EVENTS
    public bool shouldTriggerScoreBounce = false;
    /// <summary>
    /// Frame counter that limits Beldatia.CheckRewardReady to one call about every 51 frames
    /// instead of every frame.
    /// </summary>
    int rewardCheckSkipper = 0;


    /// <summary>
    /// Last gold value written to scoreTxt; SetScore and Update compare against it to skip
    /// rebuilding unchanged text.
    /// </summary>
    float oldGold = 0;



    /// <summary>
    /// Initializes the Facebook SDK only when it is not yet initialized; otherwise it just reports
    /// app activation.
    /// </summary>
    private void Awake()
    {


        

        Debug.Log("FACEBOOK BEGIN!");
        if (!FB.IsInitialized)
        {

            FB.Init(InitCallback, OnHideUnity);

        }
        else
        {
          
            FB.ActivateApp();
        }
    }
    /// <summary>
    /// Called by FB.Init when initialization finishes; activation and the test event are sent only
    /// if the SDK actually reports itself initialized.
    /// </summary>
    private void InitCallback()
    {
        Debug.Log("FACEBOOK INIT CALLBACK!");
        if (FB.IsInitialized)
        {

            FB.ActivateApp();
            Debug.Log("******* Facebook should be good to go!");
            FB.LogAppEvent("android_test", 1f);
        }
        else
        {
            Debug.Log("******* Failed to Initialize the Facebook SDK");
        }
    }
    /// <summary>
    /// Visibility callback required by FB.Init; left empty, so the game takes no action when the
    /// SDK hides or shows Unity.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        
    }


    


    /// <summary>
    /// Order matters here: pools and menu entries must exist before the layout setters and
    /// LoadComplete use them, and LoadComplete runs last so every dependency is ready.
    /// </summary>
    void Start()
    {
        Debug.Log("START GAME");

        Application.targetFrameRate = 60;
        // vSync is turned off because Unity ignores targetFrameRate while vSyncCount is nonzero.
        QualitySettings.vSyncCount = 0;



        // The cover hides the scene during loading; LoadComplete fades its alpha to 0 at the end.
        cover.SetActive(true);

       

        gv.fontMaterial = lvlTxtRef.fontSharedMaterial;

        offlinePopup.SetActive(false);
        unlockPopup.SetActive(false);

        offlineRef = offlinePopup.GetComponent<OfflinePopup>();

        // Aspect is width over height. For example 1536x2048 gives 0.75 and selects IpadMode,
        // 1125x2436 gives about 0.46 and selects XMode, and 1080x1920 gives 0.5625, which sets
        // neither flag and falls to basic mode below.
        if (Camera.main.aspect >= 0.65f)
        {
            gv.IpadMode = true;
        }
        if (Camera.main.aspect < 0.5f)
        {
            gv.XMode = true;
        }


        smashManager = this.gameObject.GetComponent<SmashManager>();


        CreateAudioPool(30);
        CreateTextSpam(30);
        // Seven entries match the cases 0 to 6 in AttemptBuy, and this must run before
        // SetBasicMode, which reads MenuObjectsWidth.
        CreateEntries(7);


        //this should always be before load complete
        InitServices();

        if (gv.IpadMode)
        {
            SetIpad();
        }
        if (gv.XMode)
        {
            SetXMode();
        }
        // The two thresholds cannot both match, so exactly one of the three layout setters runs.
        if(gv.XMode==false && gv.IpadMode==false)
        {
            gv.BasicMode = true;
            SetBasicMode();
        }


        //INITIALIZE INTERSTITIAL COUNTER
        Beldatia.interstitialLastCalled = DateTime.UtcNow;


        // The camera's position at this moment becomes the shake rest position; anything that
        // moves the camera later has to update originalCameraPosition too.
        camShake = this.gameObject.AddComponent<CamShakeSimple>();
        camShake.mainCamera = Camera.main;
        camShake.originalCameraPosition = Camera.main.transform.position;

        // Calls LoadAds every 3 s starting after 3 s for as long as this component lives; LoadAds
        // checks removedAds on each call, so buying ad removal stops further banner loads.
        InvokeRepeating("LoadAds", 3, 3);


        LoadComplete();
    }

    /// <summary>
    /// Wide-screen layout: walls sit near ±6.9 here compared with about ±5.5 in SetXMode, and the
    /// menu container shifts to x -1.32.
    /// </summary>
    void SetIpad()
    {
        MenuContainer.transform.position = new Vector3(-1.32f, -2.66f, 0);
        settingsScreen.backBtn.transform.localPosition = new Vector3(-3.19f, 3.29f, 0);

        wallLeft.transform.position = new Vector3(-6.93f, 5.866f, 0);
        wallRight.transform.position = new Vector3(6.94f, 5.866f, 0);

        settingsBtn.transform.localPosition = new Vector3(7.88f, settingsBtn.transform.localPosition.y, settingsBtn.transform.localPosition.z);
        levelStuff.transform.localPosition = new Vector3(-2.86f, levelStuff.transform.localPosition.y, levelStuff.transform.localPosition.z);
    }
    /// <summary>
    /// Narrows the menu by 0.8 units from the width CreateEntries computed and keeps the height
    /// fixed at 5.532.
    /// </summary>
    void SetBasicMode()
    {
        settingsScreen.backBtn.transform.localPosition = new Vector3(-2.31f, 3.29f, 0);
        MenuObjects.GetComponent<RectTransform>().sizeDelta = new Vector2(MenuObjectsWidth - 0.8f, 5.532f);
        MenuContainer.transform.position = new Vector3(-0.42f, -2.66f, 0);
    }
    /// <summary>
    /// Tall-screen layout: centers the menu container and pulls the walls in to about ±5.5.
    /// </summary>
    void SetXMode()
    {
        MenuContainer.transform.position = new Vector3(0, -2.66f, 0);

        wallLeft.transform.position = new Vector3(-5.561f, 5.866f, 0);
        wallRight.transform.position = new Vector3(5.54f, 5.866f, 0);

        settingsBtn.transform.localPosition = new Vector3(4.62f, settingsBtn.transform.localPosition.y, settingsBtn.transform.localPosition.z);
        levelStuff.transform.localPosition = new Vector3(0.5f, levelStuff.transform.localPosition.y, levelStuff.transform.localPosition.z);
    }

    /// <summary>
    /// Banner loading runs only while removedAds is false in the save data.
    /// </summary>
    void LoadAds()
    {
        if (!pd.saveData.removedAds)
        {
            Beldatia.LoadBanner();
        }
    }



   


    /// <summary>
    /// This Core is passed to StoreCore.Setup; Core implements IStoreListener, so the store
    /// callbacks at the bottom of this class receive it.
    /// </summary>
    void InitServices()
    {
        StoreCore.Setup(this);
        Beldatia.Setup();
        GameAnalytics.Initialize();


        Util.trace("Services Inited", true);
    }


    /// <summary>
    /// Called once from Start. firstOpen is read by several branches here and cleared only near the
    /// end, so every first-launch branch still sees it as true.
    /// </summary>
    public void LoadComplete()
    {
        Debug.Log("LOAD GAME");

        if (pd.saveData.firstOpen)
        {
            Beldatia.shouldSetFirstOpen = true;
        }

        Debug.Log("PRE FIRE");
        fire.Setup();

        Debug.Log("POST FIRE");





        // tapPower, marketing and offlineEarning are raised to a minimum of 1; marketing
        // multiplies every TriggerTextSpam payout, so a 0 would make every payout 0.
        if (pd.saveData.tapPower == 0)
        {
            pd.saveData.tapPower = 1;
        }
        if (pd.saveData.marketing == 0)
        {
            pd.saveData.marketing = 1;
        }
        if (pd.saveData.offlineEarning == 0)
        {
            pd.saveData.offlineEarning = 1;
        }




        //REMOVED ADS
        if (pd.saveData.removedAds)
        {
            // Applies the ad-free layout at launch for players who already bought ad removal.
            DestroyAds();
        }


        //LANGUAGE
        if (pd.saveData.firstOpen)
        {
            // On first launch any Chinese system language selects zh and everything else selects
            // eng; later launches reuse the stored activeLanguage.
            if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                gv.SetLanguage("zh");
            }
            else
            {
                gv.SetLanguage("eng");
            }
        }
        else
        {
            gv.SetLanguage(pd.saveData.activeLanguage);
        }

        Debug.Log("ACTIVE LANGUAGE IS: " + pd.saveData.activeLanguage);



        LevelTypes.MakeAvailable();
        LevelTypes.MakeRare();









        //SETUPS
        unlockPopup.GetComponent<UnlockPopup>().Setup();
        // Popups and screens are set up before SetLevel, the menu refresh and BeginSmash, which
        // show or use them.
        offlineRef.Setup();
        policyPopup.Setup();
        processingPopup.Setup();
        settingsScreen.Setup();
        adComingPopup.Setup();
        smashManager.objDetails.Setup();
        GeneralServices.Setup();
        LocalizeMisc();
        
        SetLevel();
        MenuObjects.GetComponent<MenuManager>().UpdateMenu(false);
        // One immediate hard refresh (false), then soft refreshes every 0.5 s for the rest of the
        // session.
        InvokeRepeating("UpdateMenuRepeat", 0.5f, 0.5f);



        BeginSmash();


        if (pd.saveData.firstOpen)
        {
            // The pulsing tap-to-smash hint appears only on the first launch; opening settings
            // hides it through ToggleTapToSmash(false).
            ToggleTapToSmash(true);
        }



        SendNextUnlockMessage();


        //TURN OFF COVER
        BaseObj coverRef = cover.GetComponent<BaseObj>();
        // Fades the loading cover to alpha 0 over 0.3 s.
        TweenHelper.Animate(coverRef, 0.3, new TweenOptions { alpha = 0 });



        isLoaded = true;
        // firstOpen is cleared only after all first-launch branches above have run, then
        // pd.save(false) is called.
        pd.saveData.firstOpen = false;
        pd.save(false);


        Debug.Log("DONE LOAD");


    }


   


    public void SetLevel()
    {
        // The saved level is shown plus one, so level 0 displays as "1".
        lvlTxtRef.text = "" + (pd.saveData.level + 1);
    }

    /// <summary>
    /// When turned on, a looping ping-pong tween feeds values between 1 and 0.5 over 0.3 s into
    /// Util.GetColor with gv.coreYellow. When turned off, the tween on the text object is
    /// cancelled. Either way the parent object's active state follows the flag.
    /// </summary>
    public void ToggleTapToSmash(bool _smash)
    {
        BaseObj _r = tapToSmash.transform.parent.GetComponent<BaseObj>();
        if (_smash)
        {
            LeanTween.value(tapToSmash.gameObject, (float _val) =>
            {
                tapToSmash.color = Util.GetColor(gv.coreYellow, _val);
            }, 1, 0.5f, 0.3f).setRepeat(-1).setLoopPingPong();

        }
        else
        {
            // Cancels on the text object because that is the object the pulse tween was attached
            // to.
            LeanTween.cancel(tapToSmash.gameObject, false);
        }

        _r.gameObject.SetActive(_smash);
    }


  
    public void LocalizeMisc()
    {
        // SendNextUnlockMessage later fills newItemAtLabel again with the level returned by
        // gv.GetNextLevelUnlock(2).
        Localizer.str(tapToSmash, "tapToSmash", string.Empty);
        Localizer.str(newItemAtLabel, "newItemAtLevel", "50");
        Localizer.str(lvlTxtLabel, "lvl", string.Empty);
    }


    /// <summary>
    /// Slides the unlock label in from the left, pulses it, and sets its text. It is hidden when
    /// there is no next unlock (-1) or when the saved level is above 200.
    /// </summary>
    public void SendNextUnlockMessage()
    {




        // Start offset for the slide-in: -448, or -709 in IpadMode.
        int _offset = -448;
        if (gv.IpadMode)
        {
            _offset = -709;
        }



        // The zero-duration move snaps the label to its start offset first, so the slide always
        // begins from the same place.
        LeanTween.moveLocalX(newItemAtLabel.gameObject, _offset, 0);
        // Moves to x 0 over 1 s with an overshoot ease, then ping-pongs the scale to 1.2 starting
        // after 1 s.
        LeanTween.moveLocalX(newItemAtLabel.gameObject, 0, 1).setEaseOutBack();
        LeanTween.scale(newItemAtLabel.gameObject, new Vector3(1.2f, 1.2f, 1), 0.2f).setDelay(1).setRepeat(2).setLoopPingPong();
       



        int _level = gv.GetNextLevelUnlock(2);
        Localizer.str(newItemAtLabel, "newItemAtLevel", _level.ToString());

        // CloseSettings uses this same condition to decide whether to show the label again.
        if (_level == -1 || pd.saveData.level > 200)
        {
            newItemAtLabel.gameObject.SetActive(false);
        }

    }





    /// <summary>
    /// Order: SmashManager.Setup first, then the offline earnings check, then smashing starts.
    /// </summary>
    public void BeginSmash()
    {
        smashManager.Setup();


        CheckOfflinePopup();


        smashManager.BeginSmashing();

    }

    public void CheckOfflinePopup()
    {
        // More than 180 seconds away opens the offline popup: 200 s opens it with 200, while
        // exactly 180 s does not.
        int _seconds = gv.GetSecondsPassedGame();

        if (_seconds > 3 * 60) 
        {
            offlineRef.Begin(_seconds);
        }
    }



    /// <summary>
    /// Returns early when gold equals oldGold unless force is true; otherwise it stores the new
    /// value and writes gv.dollarSymbol followed by Util.ConvertNumber's output.
    /// </summary>
    public void SetScore(bool force = false)
    {
        if(oldGold == pd.saveData.gold && force == false)
        {
            return;
        }

        oldGold = pd.saveData.gold;
        scoreTxt.text = gv.dollarSymbol + Util.ConvertNumber(pd.saveData.gold, false, false);
    }


    

    private void Update()
    {



        

        // Any change to gold from any source is redrawn here within one frame, so code that
        // changes gold does not strictly need to call SetScore.
        if (pd.saveData.gold != oldGold)
        {
            SetScore();
        }



        if (shouldTriggerScoreBounce)
        {
            // The flag is set by TriggerTextSpam; several spams in one frame produce a single
            // bounce. The bounce snaps the score holder to scale 0.011 and tweens it back to 0.01
            // over 0.1 s.
            shouldTriggerScoreBounce = false;
            BaseObj _r = scoreTxt.transform.parent.gameObject.GetComponent<BaseObj>();
            TweenHelper.Animate(_r, 0, new TweenOptions { scale = 0.011 });
            TweenHelper.Animate(_r, 0.1, new TweenOptions { scale = 0.01 });
        }




        if (Beldatia.allowRewardGive)
        {
            // Cleared before GiveReward runs, so each grant is applied once.
            Beldatia.allowRewardGive = false;
            GiveReward(Beldatia.activeReward);
        }


        //CHECK IF REWARD IS READY
        if (rewardCheckSkipper > 50)
        {
            rewardCheckSkipper = 0;
            Beldatia.CheckRewardReady();
        }
        rewardCheckSkipper++;



    }

    /// <summary>
    /// Parameterless wrapper because InvokeRepeating calls methods by name without arguments.
    /// </summary>
    public void UpdateMenuRepeat()
    {
        UpdateMenu(true);
    }
    public void UpdateMenu(bool _soft = true)
    {
        MenuObjects.GetComponent<MenuManager>().UpdateMenu(_soft);
    }

    /// <summary>
    /// Entries start at x -1.093526 and step by 1.35. With 7 entries the loop leaves _loc at
    /// 8.356474, giving a width of 10.356474, or 7.656474 in IpadMode after subtracting 2.7.
    /// </summary>
    void CreateEntries(int amt)
    {
        entries = new List<BaseObj>();

        double _loc = -1.093526;
        for (int i = 0; i < amt; ++i)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Entry"));
            BaseObj _r = obj.GetComponent<BaseObj>();
            entries.Add(_r);


            _r.x = _loc;
            _r.y = -3.351817;

            _loc += 1.35;

            EntryManager _manager = obj.GetComponent<EntryManager>();
            // myID equals the list index, and AttemptBuy relies on that match.
            _manager.myID = i;
            _manager.Setup();

            _r.GetComponent<RectTransform>().SetParent(MenuObjects.transform);
        }
        MenuObjectsWidth = (float)_loc + 2f;
        if (gv.IpadMode)
        {
            MenuObjectsWidth -= 2.7f;
        }
        MenuObjects.GetComponent<RectTransform>().sizeDelta = new Vector2(MenuObjectsWidth, 5.532f);
    }

    void CreateTextSpam(int amt)
    {
        textSpamEntries = new List<TextSpammer>();

        for (int i = 0; i < amt; ++i)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Textspam"));
            // GameObject.Find only returns active objects, so TextSpamHolder must be active when
            // Start runs; OpenSettings deactivates it only later.
            obj.transform.SetParent(GameObject.Find("TextSpamHolder").transform);

            TextSpammer _r = obj.GetComponent<TextSpammer>();
            textSpamEntries.Add(_r);

            // Pooled texts start inactive; TriggerTextSpam activates one when it is used.
            obj.SetActive(false);
        }
    }


    /// <summary>
    /// Pooled sources handed out round-robin by GetAudio; once all of them are in use, the next
    /// sound reuses the oldest source and cuts it off.
    /// </summary>
    void CreateAudioPool(int amt)
    {
        audioPool = new List<AudioSource>();


        for (int i = 0; i < amt; ++i)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("AudioX"));
            AudioSource _r = obj.GetComponent<AudioSource>();
            audioPool.Add(_r);
        }

    }


    /// <summary>
    /// With a pool of 30 and audioEntriesLoc at 29, this returns index 29 and wraps the index to 0.
    /// </summary>
    public AudioSource GetAudio()
    {
        AudioSource _r = audioPool[audioEntriesLoc];
        audioEntriesLoc++;
        if (audioEntriesLoc >= audioPool.Count)
        {
            audioEntriesLoc = 0;
        }

        return _r;
    }






    /// <summary>
    /// Loads the clip by Resources path on every call. Mini sounds get a random pitch between 0.6
    /// and 0.9 at half volume; the others reset pitch and volume to 1, since pooled sources keep
    /// earlier settings.
    /// </summary>
    public void PlaySound(string path, bool isMini = false)
    {
        AudioSource _r = GetAudio();
        _r.clip = Resources.Load<AudioClip>(path);
        if (isMini)
        {
            _r.pitch = UnityEngine.Random.Range(0.6f, 0.9f);
            _r.volume = 0.5f;
        }
        else
        {
            _r.pitch = 1.0f;
            _r.volume = 1;
        }

        _r.Play();
    }



    public void UnlockTap()
    {
        tapLocked = false;
    }




    /// <summary>
    /// Dispatches button presses by type string; an unmatched type falls through and does nothing.
    /// </summary>
    public void ButtonClick(string _type, BaseButton _ref)
    {

        switch (_type)
        {

            case "BigTap":

                // A smash happens only when the tap is not locked and the settings screen is
                // inactive.
                if (tapLocked == false)
                {
                    if (settingsScreen.gameObject.activeSelf == false)
                    {
                        tapLocked = true;
                        smashManager.Smash();
                        Invoke("UnlockTap", 0.1f);
                       
                    }
                }
                break;

           

            case "settings":

                Util.Vibrate(HapticTypes.Selection);
                OpenSettings();

                break;

            case "settingsBack":

                Util.Vibrate(HapticTypes.Selection);
                CloseSettings();

                break;



            // This case and the next open external pages in the system browser.
            case "alvara":
                Util.Vibrate(HapticTypes.Selection);
                Application.OpenURL("http://www.facebook.com/examplepublisher/");
                break;

            case "sr":
                Util.Vibrate(HapticTypes.Selection);
                Application.OpenURL("http://www.facebook.com/examplestudio/");
                break;



            case "privacy":
                Util.Vibrate(HapticTypes.Selection);
                // Hides the settings back button while the policy is open, so policyBack is the
                // way out; policyBack shows the back button again.
                policyPopup.gameObject.SetActive(true);
                settingsScreen.backBtn.SetActive(false);
                break;

            case "restore":
                Util.Vibrate(HapticTypes.Selection);
                StoreCore.RestorePurchases();
                processingPopup.Open();
                // The processing popup closes after 2 s whatever the result; ProcessPurchase and
                // OnPurchaseFailed also close it.
                Invoke("DelayedCloseProcessing", 2.0f);
                break;


            case "toggleHaptics":
                Util.Vibrate(HapticTypes.Selection);
                pd.saveData.haptics = !pd.saveData.haptics;
                settingsScreen.UpdateToggles();
                break;

            case "toggleSFX":
                Util.Vibrate(HapticTypes.Selection);
                pd.saveData.audioEnabled = !pd.saveData.audioEnabled;
                settingsScreen.UpdateToggles();
                break;



            case "policyBack":
                Util.Vibrate(HapticTypes.Selection);
                policyPopup.gameObject.SetActive(false);
                settingsScreen.backBtn.SetActive(true);
                break;

            case "privacyLink":
                Util.Vibrate(HapticTypes.Selection);
                Application.OpenURL("http://games.publisher.example/en/PrivacyPolicy.html");
                break;

            case "termsLink":
                Util.Vibrate(HapticTypes.Selection);
                Application.OpenURL("http://games.publisher.example/en/TermsOfService.html");
                break;

            case "adChoicesLink":
                Util.Vibrate(HapticTypes.Selection);
                Application.OpenURL("http://games.publisher.example/en/AdvertisingChoices.html");
                break;




            case "unlockItemOk":
                Util.Vibrate(HapticTypes.Selection);
                unlockPopup.GetComponent<UnlockPopup>().Close();
                break;


            case "entryPushed":
                Util.Vibrate(HapticTypes.Selection);
                AttemptBuy(_ref.gameObject.GetComponent<EntryManager>());
                break;

            case "offlineCollectBasic":

                // The first offline collection ever schedules repeating local notifications, and
                // firstAwayCollect stops this from running again.
                if(pd.saveData.firstAwayCollect == false)
                {
                    pd.saveData.firstAwayCollect = true;
                    GeneralServices.ScheduleRepeatingLocalNotification();
                }

                Util.Vibrate(HapticTypes.Selection);
                offlineRef.Close();
                // The basic collect adds rewardAmt once; the rewarded path in GiveReward adds it
                // twice.
                pd.saveData.gold += offlineRef.rewardAmt;
                SetScore();
                pd.save(false);
                break;

            case "offlineCollectReward":
                // Only starts a video when the popup reports availableStatus; the gold is added
                // later, in GiveReward("offline").
                if (offlineRef.availableStatus)
                {
                    Util.Vibrate(HapticTypes.Selection);
                    Beldatia.activeReward = "offline";
                    Beldatia.ShowRewardVideo();
                }
                break;



            case "removeAds":
                Util.Vibrate(HapticTypes.Selection);
                StoreCore.BuyItem();
                processingPopup.Open();
                Invoke("DelayedCloseProcessing", 2.0f);
                break;

            case "settingsDebug":
                debugSettingsCount++;
                if (debugSettingsCount > 5)
                {
                    settingsScreen.debugTxt.transform.localPosition = new Vector3(settingsScreen.debugTxt.transform.localPosition.x, -2.8f, settingsScreen.debugTxt.transform.localPosition.z);
                    settingsScreen.debugTxt2.transform.localPosition = new Vector3(settingsScreen.debugTxt2.transform.localPosition.x, -2.8f, settingsScreen.debugTxt2.transform.localPosition.z);
                }
                break;






            case "setEnglish":
                // Returns before vibrating or saving when English is already active; setChinese
                // does the same for zh.
                if (pd.saveData.activeLanguage == "eng") { return; }
                Util.Vibrate(HapticTypes.Selection);
                gv.SetLanguage("eng");
                pd.save(false);
                break;

            case "setChinese":
                if (pd.saveData.activeLanguage == "zh") { return; }
                Util.Vibrate(HapticTypes.Selection);
                gv.SetLanguage("zh");
                pd.save(false);
                break;




        }
    }

    public void DelayedCloseProcessing()
    {
        processingPopup.Close();
    }
    /// <summary>
    /// Shows an interstitial only when ads are not removed, the device is online, enough seconds
    /// have passed since Beldatia.interstitialLastCalled, and no gold block or chainsaw is active.
    /// If an ad is ready, smashing stops and a warning popup shows for 1.5 s before
    /// ContinueInterstitial.
    /// </summary>
    public void TryInterstitial()
    {

        if (pd.saveData.removedAds)
        {
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        //INTERSTITIAL LIMIT
        if(gv.GetSecondsPassed(Beldatia.interstitialLastCalled, DateTime.UtcNow) < (Beldatia.secondsLimitInterstitial + Beldatia.secondsFirstEver))
        {
            return;
        }


        //DONT SHOW INTERSTITIAL IF A POWER UP IS VISIBLE - WOULD BE BAD
        if (smashManager.goldBlockActive || smashManager.chainsawActive)
        {
            return;
        }




        if (Beldatia.IsInterstitialReady)
        {
            smashManager.StopSmashing();
           
            adComingPopup.Open();


            Invoke("ContinueInterstitial", 1.5f);
        }
    }

    /// <summary>
    /// Runs 1.5 s after TryInterstitial: closes the warning popup and then shows the ad.
    /// </summary>
    public void ContinueInterstitial()
    {
        adComingPopup.Close();
        Beldatia.ShowInterstitial();
    }




    /// <summary>
    /// IDs 0 and 1 are free power-ups paid for by a rewarded video; they are refused while the same
    /// power-up is active or no reward is ready. IDs 2 to 6 cost gold and are refused when gold is
    /// below myCost or the entry is maxed.
    /// </summary>
    void AttemptBuy(EntryManager entry)
    {

        //SPECIAL CASE FOR GOLD
        if(entry.myID == 0)
        {
            if (gv.core.smashManager.goldBlockActive)
            {
                return;
            }
        }
        if (entry.myID == 1)
        {
            if (gv.core.smashManager.chainsawActive)
            {
                return;
            }
        }


        if (entry.myID != 0 && entry.myID != 1)
        {
            if (pd.saveData.gold < entry.myCost) { return; }
            if (entry.isMaxed) { return; } //WILL BE -1
        }
        else
        {
            if (!Beldatia.IsRewardReady)
            {
                return;
            }
        }

        Util.Vibrate(HapticTypes.Selection);


        entry.Flash();


     
        
        switch (entry.myID)
        {
            case 0:
                Beldatia.activeReward = "gold_brick";
                Beldatia.ShowRewardVideo();
                break;
            case 1:
                Beldatia.activeReward = "chainsaw";
                Beldatia.ShowRewardVideo();
                break;

            case 2:
                pd.saveData.miniSmasherCount += 1;
                // The new smasher's index is the updated count minus one, so a count going from 2
                // to 3 starts smasher 2.
                smashManager.SingleMiniSmasherStart((int)pd.saveData.miniSmasherCount - 1, 0);
                break;

            case 3:
                pd.saveData.speedLevel += 1;
                break;

            case 4:
                pd.saveData.tapPower += 1;
                break;

            case 5:
                pd.saveData.marketing += 1;
                break;

            case 6:
                pd.saveData.offlineEarning += 1;
                break;


        }



        if (entry.myID != 0 && entry.myID != 1)
        {
            // Gold is spent only for IDs 2 to 6; for example 120 gold and a cost of 100 leave 20.
            // The menu then gets an immediate hard refresh and pd.save(false) is called.
            pd.saveData.gold -= entry.myCost;

            MenuObjects.GetComponent<MenuManager>().UpdateMenu(false);
            pd.save(false);
        }




    }

    /// <summary>
    /// Time.timeScale is forced back to 1 for every reward. The offline reward pays double, so a
    /// rewardAmt of 500 adds 1000; the power-up rewards start the matching SmashManager effect.
    /// </summary>
    public void GiveReward(string _type)
    {


        Time.timeScale = 1;
        switch (_type)
        {
            case "offline":
               
                if(pd.saveData.firstAwayCollect == false)
                {
                    pd.saveData.firstAwayCollect = true;
                    GeneralServices.ScheduleRepeatingLocalNotification();
                }
                
                offlineRef.Close();
                pd.saveData.gold += offlineRef.rewardAmt*2;
                SetScore();
                pd.save(false);
                break;

            case "gold_brick":
                smashManager.StartGoldBlock();
                

                break;

            case "chainsaw":
                smashManager.StartChainSaw();
                break;


        }
    }

    /// <summary>
    /// Hides gameplay UI and the pooled texts, stops smashing, and moves objDetails to x -8.
    /// CloseSettings reverses each of these steps.
    /// </summary>
    public void OpenSettings()
    {
        settingsScreen.Open();

        settingsBtn.SetActive(false);
        levelStuff.SetActive(false);
        settingsBtn.SetActive(false);
        smashManager.ToggleViewable(false);
        smashManager.objDetails.transform.position = new Vector3(-8, 3.56f, 0);
        newItemAtLabel.gameObject.SetActive(false);
        MenuObjects.SetActive(false);
        scoreTxt.gameObject.SetActive(false);

        ToggleTapToSmash(false);


        smashManager.StopSmashing();
        smasherHolder.SetActive(false);
        textSpamHolder.SetActive(false);

        smashManager.blockDispense.gameObject.SetActive(false);
        smashManager.specialDispense.gameObject.SetActive(false);
        smashManager.objDetails.GoldTxtRef.SetActive(false);


    }


    public void CloseSettings()
    {
        settingsScreen.Close();

        settingsBtn.SetActive(true);
        levelStuff.SetActive(true);
        settingsBtn.SetActive(true);
        smashManager.ToggleViewable(true);

        // Puts objDetails back at x -0.11, undoing the move made in OpenSettings.
        smashManager.objDetails.transform.position = new Vector3(-0.11f, 3.56f, 0);

        // Same visibility rule as SendNextUnlockMessage: a next unlock exists and the level is at
        // most 200.
        newItemAtLabel.gameObject.SetActive(gv.GetNextLevelUnlock(2) != -1 && pd.saveData.level <= 200);
        MenuObjects.SetActive(true);
        scoreTxt.gameObject.SetActive(true);

        smasherHolder.SetActive(true);
        textSpamHolder.SetActive(true);


        smashManager.blockDispense.gameObject.SetActive(true);
        smashManager.specialDispense.gameObject.SetActive(true);


        // Smashing restarts here because OpenSettings stopped it.
        smashManager.BeginSmashing();



        if (smashManager.goldBlockActive)
        {
            // The gold text returns only while a gold block is active and destroyState is 0.
            if (smashManager.destroyState == 0)
            {
                smashManager.objDetails.GoldTxtRef.SetActive(true);
            }
        }


        


    }



    /// <summary>
    /// Takes the next pooled text, multiplies amt by marketing, and shows the result in a color
    /// picked at random from the pool chosen by _type. The text rises from y -2 at a random x
    /// within ±0.75 and fades, and the same amount is added to gold.
    /// </summary>
    public void TriggerTextSpam(int amt, string _type)
    {


        
        
        TextSpammer spam = textSpamEntries[textSpamEntriesLoc];


        spam.gameObject.SetActive(true);
        shouldTriggerScoreBounce = true;
        // marketing is cast to int before multiplying: amt 5 with marketing 3 shows and adds 15.
        amt *= (int)pd.saveData.marketing;


        // Stops tweens still running on this reused slot from an earlier spam, so the old
        // animation does not override the new one.
        LeanTween.cancel(spam.gameObject);
        spam.txt.text = gv.dollarSymbol + amt;




        List<string> _pool = ColorManager.basicSpamColors;
        switch (_type)
        {
            case "basic": _pool = ColorManager.basicSpamColors; break;
            case "green":
                // While a gold block is active, green spam uses the gold colors and skips the
                // tally sound.
                if (smashManager.goldBlockActive)
                {
                    _pool = ColorManager.goldSpamColors;
                }
                else
                {
                    _pool = ColorManager.greenSpamColors;
                    gv.core.PlaySound("moneyTally");
                }
                break;

            case "gold":
                gv.core.PlaySound("moneyTally");
                _pool = ColorManager.goldSpamColors;
                break;
        }

        string colorSelected = _pool[Util.Rand(_pool.Count)];

        spam.txt.color = Util.GetColor(colorSelected, 1);

        float _yPos = -2f;
        float _xPos = UnityEngine.Random.Range(-0.75f, 0.75f);



        spam.gameObject.transform.position = new Vector3(_xPos, _yPos, 0);

        // Rises to y -1 over 0.5 s, and after 0.4 s fades from 1 to 0 over 0.1 s, so the fade ends
        // as the rise does.
        LeanTween.moveY(spam.gameObject, -1, 0.5f);
        LeanTween.value(spam.gameObject, (float _val) =>
        {
            spam.txt.color = Util.GetColor(colorSelected, _val);
        }, 1, 0, 0.1f).setDelay(0.4f);
        

        textSpamEntriesLoc++;
        if(textSpamEntriesLoc >= textSpamEntries.Count)
        {
            textSpamEntriesLoc = 0;
        }
        
        pd.saveData.gold += amt;
        SetScore();
        
    }







    /// <summary>
    /// Called when ad removal is bought: stores the flag, applies the ad-free layout and calls
    /// pd.save(false).
    /// </summary>
    public void RemovedAds()
    {
        pd.saveData.removedAds = true;
        DestroyAds();
        pd.save(false);
    }


    /// <summary>
    /// adjustedForAds guards this method, so each object is shifted by gv.removeAdsMod only once; a
    /// second call returns at once instead of shifting twice.
    /// </summary>
    public void DestroyAds()
    {
        if (adjustedForAds) { return; }

        settingsScreen.RemoveAds();
        Beldatia.RemoveAds();


        settingsScreen.backBtn.transform.position = new Vector3(settingsScreen.backBtn.transform.position.x, settingsScreen.backBtn.transform.position.y + gv.removeAdsMod, settingsScreen.backBtn.transform.position.z);
        policyPopup.transform.position = new Vector3(policyPopup.transform.position.x, policyPopup.transform.position.y + gv.removeAdsMod, policyPopup.transform.position.z);
        processingPopup.transform.position = new Vector3(processingPopup.transform.position.x, processingPopup.transform.position.y + gv.removeAdsMod, processingPopup.transform.position.z);
        offlinePopup.transform.position = new Vector3(offlinePopup.transform.position.x, offlinePopup.transform.position.y + gv.removeAdsMod, offlinePopup.transform.position.z);
        unlockPopup.transform.position = new Vector3(unlockPopup.transform.position.x, unlockPopup.transform.position.y + gv.removeAdsMod, unlockPopup.transform.position.z);

        uiStuff.transform.position = new Vector3(0, gv.removeAdsMod, 0);
        // The camera moves to (0, removeAdsMod, -10) and camShake's rest position is reset to
        // match, so shakes settle at the new position.
        camShake.mainCamera.transform.position = new Vector3(0, gv.removeAdsMod, -10);
        camShake.originalCameraPosition = Camera.main.transform.position;


        adjustedForAds = true;
    }



    void OnApplicationQuit()
    {
        QuitSequence();
    }

    void OnApplicationPause(bool isPaused)
    {
        // Pause and resume events are ignored until LoadComplete sets isLoaded.
        if (!isLoaded) { return; }



        if (isPaused)
        {
            QuitSequence();
        }
        else
        {
            // On resume, notifications are rescheduled, offline earnings are checked and smashing
            // restarts.
            GeneralServices.CancelAllNotifications();
            GeneralServices.ScheduleRepeatingLocalNotification();

            CheckOfflinePopup();

            smashManager.BeginSmashing();

        }
    }


    /// <summary>
    /// Shared by quitting and pausing: reschedules notifications, stops smashing, stores the
    /// current UTC time as awayTime and calls pd.save(true).
    /// </summary>
    void QuitSequence()
    {
        GeneralServices.CancelAllNotifications();
        GeneralServices.ScheduleRepeatingLocalNotification();


        smashManager.StopSmashing();

        // DateTime.ToString() uses the current culture's format, so whatever reads awayTime has to
        // parse it the same way.
        pd.saveData.awayTime = DateTime.UtcNow.ToString();

        pd.save(true);
    }




    //SETUP THE STORES


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Unity IAP calls this once the store is ready; the controller and extensions are handed
        // to StoreCore.
        Util.trace("Store Initialized", true);
        StoreCore.OnInitialized(controller, extensions);
       

    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Unity IAP calls this when store setup fails; the reason is logged and passed to
        // StoreCore.
        Util.trace("Store Initialized Failed:: " + error, true);
        StoreCore.OnInitializeFailed(error);
    }




    //PURCHASE COMPLETE
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // The processing popup closes as soon as a purchase arrives, without waiting for the 2 s
        // timer.
        processingPopup.Close();
        Util.trace("Store Purchase Processed:: " + args.ToString(), true);

        StoreCore.ProcessPurchase(args);

        // Returning Complete tells Unity IAP the purchase is finished once
        // StoreCore.ProcessPurchase returns, so it is not left pending.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Forwards the failure to StoreCore and then closes the processing popup.
        StoreCore.OnPurchaseFailed(product, failureReason);

        processingPopup.Close();
    }





}
