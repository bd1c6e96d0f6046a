/*
 * Drives one entry in a list of upgrades, with myID selecting its icon, title key, cost, level
 * text and behaviour. IDs 0 and 1 are rewarded-video entries: their availability follows
 * Beldatia.SafeIsRewardReady, and while the matching smashManager effect is active a fill bar
 * drains over 30 seconds and then ends that effect. IDs 2 to 6 are bought with gold: a soft
 * UpdateState only recolours the entry by comparing gold with the cached myCost, while a hard one
 * also refreshes cost, title, level and the helper icon. Setup is meant to run once after myID is
 * assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class EntryManager : MonoBehaviour {
    public TextMeshProUGUI txtTitle, txtLevel, txtCost;
    public Image bottom, frame, icon, flash, videoIcon;
    public ParticleSystem goldBlockParticles;
    public GameObject fillBar;
    public Image fillInside;

    /// <summary>
    /// The list is indexed by myID, so its order must match the ID cases in the switches below.
    /// Index 2 is only the starting helper icon, which a hard update replaces.
    /// </summary>
    List<string> iconList = new List<string>{"goldenBlockIcon", "chainSawIcon", "mini_smasherIcon_4", "speedIcon", "tapIcon", "marketingIcon", "coinIcon", };
    /// <summary>
    /// Only set for ID 2 once the helper count reaches 11; nothing in this class clears it, so the
    /// entry then stays unavailable.
    /// </summary>
    public bool isMaxed;
    public int myID;
    /// <summary>
    /// Only refreshed on a hard update, so soft updates compare gold against the last computed
    /// cost.
    /// </summary>
    public float myCost;
    /// <summary>
    /// Keeps RewardCheck from restarting the 30-second bar each time it runs while an effect is
    /// active.
    /// </summary>
    public bool isAnimatingBar;
    /// <summary>
    /// Starts false, so a first SetAvailable(false) returns early and the entry keeps whatever
    /// colours it was created with.
    /// </summary>
    public bool isAvailable;


    void Start () {}
	void Update () {}
    public void Setup()
    {
        // An ID outside 0 to 6 makes this index throw.
        icon.sprite = Resources.Load<Sprite>(iconList[myID]);
        if (myID == 1)
        {
            icon.rectTransform.sizeDelta = new Vector2(2.4426f, 1.7159f);
            icon.transform.localPosition = new Vector3(icon.rectTransform.localPosition.x, -0.153f, icon.rectTransform.localPosition.z);
            // Every 1.5 seconds the icon snaps back to 0 and spins to -180 over one second.
            InvokeRepeating("LoopIconRotate", 1.5f, 1.5f);
        }
        if (myID == 0)
        {
            goldBlockParticles.gameObject.SetActive(true);
            icon.rectTransform.sizeDelta = new Vector2(0.858f, 0.638f);
            icon.transform.localPosition = new Vector3(icon.rectTransform.localPosition.x, -0.375f, icon.rectTransform.localPosition.z);
        }
        if (myID == 2)
        {
            txtTitle.rectTransform.localPosition = new Vector3(txtTitle.rectTransform.localPosition.x, -19, txtTitle.rectTransform.localPosition.z);
            icon.rectTransform.sizeDelta = new Vector2(0.92528f, 1.0013f);
            icon.transform.localPosition = new Vector3(icon.rectTransform.localPosition.x, -0.333f, icon.rectTransform.localPosition.z);
        }
    }
    public void LoopIconRotate()
    {
        // A zero-length tween resets the rotation, so each loop starts from 0 rather than from the
        // previous -180.
        LeanTween.rotateZ(icon.gameObject, 0, 0);
        LeanTween.rotateZ(icon.gameObject, -180, 1f).setEaseInOutCirc();
    }
    public void IconSizeAdjust()
    {

    }
    public void UpdateState(bool _soft = true)
    {
        // Reward entries bypass the gold and cost logic entirely.
        if (myID == 0 || myID == 1)
        {
            RewardCheck(_soft);
            return;
        }
        //Check if Button is Active
        if (pd.saveData.gold >= myCost && isMaxed == false) { SetAvailable(true); }
        else { SetAvailable(false); }
        //Hard Update
        if (_soft == false)
        {
            //Mini Smasher
            if (myID == 2)
            {
                // The sprite number is count plus one: 3 helpers load mini_smasherIcon_4. At 11
                // helpers the computed 12 is clamped to 11.
                var str = ("mini_smasherIcon_" + ((int)pd.saveData.miniSmasherCount + 1));
                if (str == "mini_smasherIcon_12") { str = "mini_smasherIcon_11"; }
                icon.sprite = Resources.Load<Sprite>(str);
                IconSizeAdjust();
            }
            //Update Cost and Title
            myCost = GetCost();
            // The symbol follows the language chosen in gv.SetLanguage.
            txtCost.text = gv.dollarSymbol + Util.ConvertNumber(myCost, false, false);
            Localizer.str(txtTitle, GetTitle(), string.Empty);
            txtLevel.text = GetLevel();
            //MaxedOut
            if (myID == 2 && pd.saveData.miniSmasherCount >= 11) { txtCost.text = "MAX"; isMaxed = true; }
        }
    }
    public void SetAvailable(bool avail)
    {
        // Recolouring only happens when availability actually changes.
        if (avail == isAvailable) { return; }
        isAvailable = avail;
        //Unavailable
        if (avail == false)
        {
            frame.color = Util.GetColor("636363");
            bottom.color = Util.GetColor("636363");
            txtCost.color = Util.GetColor("cecece");
        }
        //Available
        else if(myID == 0 || myID == 1)
        {
            frame.color = Util.GetColor("f3d043");
            bottom.color = Util.GetColor("f3d043");
            txtCost.color = Util.GetColor("fffa76");
        }
        else
        {
            frame.color = Util.GetColor("5bae23");
            bottom.color = Util.GetColor("5bae23");
            txtCost.color = Util.GetColor("fffa76");
        }
    }
    /// <summary>
    /// IDs 0 and 1 fall through to 0, but UpdateState returns before calling this for them.
    /// </summary>
    public float GetCost()
    {
        float returnVal = 0;
        switch (myID)
        {
            case 2: returnVal = gv.GetHelperCost(); break;
            case 3: returnVal = gv.GetSpeedCost(); break;
            case 4: returnVal = gv.GetTapCost(); break;
            case 5: returnVal = gv.GetMarketingCost(); break;
            case 6: returnVal = gv.GetOfflineCost(); break;
        }
        return returnVal;
    }
    /// <summary>
    /// These are Localizer keys rather than display text.
    /// </summary>
    public string GetTitle()
    {
        string returnVal = string.Empty;
        switch (myID)
        {
            case 0: returnVal = "goldenBrick"; break;
            case 1: returnVal = "ultimateChainsaw"; break;
            case 2: returnVal = "helper"; break;
            case 3: returnVal = "helperSpeed"; break;
            case 4: returnVal = "tapPower"; break;
            case 5: returnVal = "pieceValue"; break;
            case 6: returnVal = "offlineEarning"; break;
        }
        return returnVal;
    }
    public string GetLevel()
    {
        string returnVal = string.Empty;
        switch(myID)
        {               
            // For example, 4 helpers show as 4/11.
            case 2: returnVal = pd.saveData.miniSmasherCount + "/11"; break;
            case 3: returnVal = Localizer.GetString("lvl") + " " + pd.saveData.speedLevel; break;
            case 4: returnVal = pd.saveData.tapPower + "/" + Localizer.GetString("hit"); break;
            case 5: returnVal = "x" + pd.saveData.marketing; break;
            case 6: returnVal = gv.dollarSymbol + pd.saveData.offlineEarning + "/" + Localizer.GetString("min"); break;
        }
        return returnVal;
    }
    /// <summary>
    /// A hard pass shows the video icon and moves the title. Every pass sets availability from
    /// reward readiness and then decides between the video icon and the fill bar.
    /// </summary>
    public void RewardCheck(bool _soft)
    {
        txtCost.text = string.Empty;
        txtLevel.text = string.Empty;
        if (_soft == false)
        {
            videoIcon.gameObject.SetActive(true);
            Localizer.str(txtTitle, GetTitle(), string.Empty);
            if(myID == 1) { txtTitle.fontSize = 20; }
            txtTitle.rectTransform.localPosition = new Vector3(txtTitle.rectTransform.localPosition.x, -22.9f, txtTitle.rectTransform.localPosition.z);
        }
        //Active Video
        if (Beldatia.SafeIsRewardReady)
        {
            SetAvailable(true);
        }
        else { SetAvailable(false); }
        // Clearing the flag once the effect has ended lets the next activation start a fresh bar.
        if (gv.core.smashManager.goldBlockActive == false && myID == 0) { isAnimatingBar = false; }
        if (gv.core.smashManager.chainsawActive == false && myID == 1) { isAnimatingBar = false; }
        //Gold Block
        fillBar.SetActive(false);
        videoIcon.gameObject.SetActive(true);
        if (gv.core.smashManager.goldBlockActive == true && myID == 0)
        {
            fillBar.SetActive(true);
            videoIcon.gameObject.SetActive(false);
            if (isAnimatingBar == false) { AnimateBar(); }
        }
        //ChainSaw
        if (gv.core.smashManager.chainsawActive == true && myID == 1)
        {
            fillBar.SetActive(true);
            videoIcon.gameObject.SetActive(false);
            if (isAnimatingBar == false) { AnimateBar(); }
        }
    }
    public void AnimateBar()
    {
        isAnimatingBar = true;
        LeanTween.scaleX(fillInside.gameObject, 1, 0);
        // The fill is reset to full width and then shrinks to zero over 30 seconds before
        // BarComplete ends the matching effect.
        LeanTween.scaleX(fillInside.gameObject, 0, 30).setOnComplete(BarComplete);
    }
    public void BarComplete()
    {
        if (myID == 0) { gv.core.smashManager.EndGoldBlock(); }
        else if (myID == 1) { gv.core.smashManager.EndChainSaw(); }
    }
    public void Flash()
    {
        flash.gameObject.SetActive(true);
        // The first tween shows the flash at full alpha at once; the second fades it out over half
        // a second, while the object itself stays active.
        TweenHelper.Animate(flash.GetComponent<BaseObj>(), 0, new TweenOptions() { alpha = 1 });
        TweenHelper.Animate(flash.GetComponent<BaseObj>(), 0.5, new TweenOptions() { alpha = 0 });
    }
}
