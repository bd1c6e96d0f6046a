/*
 * A settings screen. Setup localizes the fixed labels and then calls UpdateToggles. UpdateToggles
 * shows on or off for sound and haptics from the save data, and it applies the sound choice by
 * pausing or unpausing the global AudioListener.
 */
using TMPro;
using UnityEngine;

public class SettingsScreen : MonoBehaviour
{
    public TextMeshProUGUI  title;
    public TextMeshProUGUI  sfx;
    public TextMeshProUGUI  sfxLabel;
    public TextMeshProUGUI  haptics;
    public TextMeshProUGUI  hapticsLabel;
    public TextMeshProUGUI  privacy;
    public TextMeshProUGUI  restore;
    public GameObject       removeAds;
    public GameObject       backBtn;

    public TextMeshProUGUI  debugTxt;
    public TextMeshProUGUI  debugTxt2;
    public void Setup() {
        Localizer.str(this.title, "settings");
        Localizer.str(this.sfx, "sfx");
        Localizer.str(this.haptics, "haptics");
        Localizer.str(this.privacy, "privacyPolicy");
        Localizer.str(this.restore, "restorePurchases");
        
        this.UpdateToggles();
    }

    /// <summary>
    /// Call this again after changing either flag; here the haptics setting only changes its label.
    /// </summary>
    public void UpdateToggles() {
        if(pd.saveData.audioEnabled) {
            Localizer.str(this.sfxLabel, "on");
            AudioListener.pause = false;
        }
        else {
            Localizer.str(this.sfxLabel, "off");
            AudioListener.pause = true;
        }

        if(pd.saveData.haptics) {
            Localizer.str(this.hapticsLabel, "on");
        }
        else {
            Localizer.str(this.hapticsLabel, "off");
        }
    }

    public void Open() {
        this.gameObject.SetActive(true);
    }

    public void Close() {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// This only hides the remove-ads button; it does not touch the saved removedAds flag.
    /// </summary>
    public void RemoveAds() {
        this.removeAds.SetActive(false);
    }
}
