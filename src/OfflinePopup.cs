/*
 * Shows the reward earned while the game was closed. Begin stops smashing, caps the time away,
 * computes the payout and animates it. While the popup is open, Update enables or greys the
 * doubled-reward button from Beldatia's ready flag each frame. Close resumes smashing, and Setup
 * fills the fixed labels.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OfflinePopup : BaseObj
{
    public TextMeshProUGUI  txtTitle;
    public TextMeshProUGUI  txtCash;
    public TextMeshProUGUI  txtEarned;
    public TextMeshProUGUI  txtGetReward;
    public TextMeshProUGUI  txtRewardAmt;
    public TextMeshProUGUI  txtBasicCollect;
    public TextMeshProUGUI  txtBasicAmt;
    public Image            btnBkgd;
    public Image            btnBkgdGrey;
    public float            rewardAmt;

    public bool             availableStatus = true;

    // Start is called before the first frame update
    void Start()
    {
        this.availableStatus = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing is checked before the core has loaded or while the popup is hidden.
        if(!gv.core.isLoaded) {
            return;
        }
        if(!this.gameObject.activeSelf) {
            return;
        }
        bool isAvailable = Beldatia.SafeIsRewardReady;
        this.ToggleRewardAvailable(isAvailable);
    }

    public void Setup() {
        Localizer.str(this.txtTitle, "welcomeBack");
        Localizer.str(this.txtEarned, "earnedWhileAway");
        Localizer.str(this.txtGetReward, "getWithVideo", "2X");
        Localizer.str(this.txtBasicCollect, "collect");
    }

    public void Begin(int secondsPassed) {
        gv.core.smashManager.StopSmashing();
        this.gameObject.SetActive(true);
        Debug.Log("------------------------------------SECONDS PASSED IS: " + secondsPassed + "  " + pd.saveData.offlineEarning);
        // Time away is capped at one day of 86400 seconds.
        if(secondsPassed > 86400) {
            secondsPassed = 86400;
        }

        // Integer division already drops partial minutes, so Floor changes nothing; with
        // offlineEarning 1 and 125 seconds away the reward is 100 + 1 × 2 = 102.
        rewardAmt = 100 + pd.saveData.offlineEarning * Mathf.Floor(secondsPassed / 60);
        Debug.Log("REWARD AMT: " + rewardAmt);
        // The cash counter counts up from 0 to the reward over 1.5 seconds.
        LeanTween.value(this.gameObject, (float _val) => {
            this.txtCash.text = Util.ConvertNumber(_val, false, false);
        }, 0, rewardAmt, 1.5f);

        // The video option offers double the basic amount.
        this.txtRewardAmt.text = gv.dollarSymbol + Util.ConvertNumber(rewardAmt * 2, false, false);
        this.txtBasicAmt.text = gv.dollarSymbol + Util.ConvertNumber(rewardAmt, false, false);

        Beldatia.ShowWindow();
    }

    public void ToggleRewardAvailable(bool _available) {
        this.availableStatus = _available;
       
        // When the reward is ready, the coloured button shows the video prompt; otherwise the grey
        // button shows the localized loading text.
        if(_available) {
            this.btnBkgd.gameObject.SetActive(true);
            this.btnBkgdGrey.gameObject.SetActive(false);
            Localizer.str(this.txtGetReward, "getWithVideo", "2X");
            this.txtGetReward.color = Util.GetColor("FFFC4E");
        }
        else {
            this.btnBkgd.gameObject.SetActive(false);
            this.btnBkgdGrey.gameObject.SetActive(true);
            Localizer.str(this.txtGetReward, "loading");
            this.txtGetReward.color = Util.GetColor("C1C1C1");
        }
    }

    /// <summary>
    /// Undoes Begin in reverse order: it removes the window, hides the popup and resumes smashing.
    /// </summary>
    public void Close() {
        Beldatia.RemoveWindow();
        this.gameObject.SetActive(false);      
        gv.core.smashManager.BeginSmashing();
    }
}
