/*
 * A popup whose Setup sets its text through Localizer.str with the key "adComing"; Open and Close
 * toggle its object.
 */
using TMPro;
using UnityEngine;

public class AdComingPopup : MonoBehaviour
{
    public TextMeshProUGUI  adComingTxt;
    public void Setup() {
        Localizer.str(this.adComingTxt, "adComing");
    }

    public void Open() {
        this.gameObject.SetActive(true);
    }

    public void Close() {
        this.gameObject.SetActive(false);
    }
}
