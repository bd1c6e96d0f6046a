/*
 * Shows the popup for a newly unlocked level type. Setup localizes the fixed labels; Open pauses
 * smashing, takes the unlocked level from LevelTypes and registers it, pops the panel in and fills
 * title, colour, price and icon; Close may ask for a rating, hides the panel, sends the next
 * unlock message and resumes smashing.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;

public class UnlockPopup : MonoBehaviour
{

    public GameObject starburst;
    public TextMeshProUGUI txtTitle;
    public TextMeshProUGUI txtObjTitle;
    public TextMeshProUGUI txtValue;
    public TextMeshProUGUI txtOK;
    public Image prizeItem;

    public LevelType prize;
    public GameObject animateContainer;

    public AudioSource lvlUpSound;
    // Use this for initialization
    void Start () {
        // Spins the starburst 180 degrees every 5 seconds; a repeat of -1 loops it indefinitely.
        LeanTween.rotateZ(starburst, 180, 5).setRepeat(-1);
    }
    public void Setup()
    {
        Localizer.str(txtTitle, "newItem", string.Empty);
        Localizer.str(txtOK, "ok", string.Empty);
    }
    public void Open()
    {
        lvlUpSound.Play();
        gv.core.smashManager.StopSmashing();
        Util.Vibrate(HapticTypes.Success);
        this.gameObject.SetActive(true);

        prize = LevelTypes.GetUnlockedLevel();
        // The prize joins the available set as soon as the popup opens, before the player
        // confirms.
        LevelTypes.AddAvailable(prize);

        // Scales the panel from 1.5 down to 1 over 0.2 seconds on an ease-in curve.
        LeanTween.value(animateContainer, (float _val) =>
        {
            animateContainer.transform.localScale = new Vector2(_val, _val);
        }, 1.5f, 1f, 0.2f).setEaseInCirc();

        Debug.Log("PRIZE DETAILS " + prize.name + "  "+prize.id +"  " +prize.displayStr);
        txtObjTitle.text = "#" + prize.strID +": " + Localizer.GetString(prize.displayStr);
        txtObjTitle.color = Util.GetColor(prize.stageNameColor, 1);

        // Price is the prize's value times pd.saveData.marketing, e.g. 5 times 2 shows 10 after
        // the currency symbol.
        txtValue.text = gv.dollarSymbol+(prize.value*pd.saveData.marketing)+"/"+Localizer.GetString("piece");
        prizeItem.sprite = Resources.Load<Sprite>(prize.name + "_" + prize.id+"_a");

        PositionUpdate(prize.strID);
    }

    public void PositionUpdate(string _id) 
    {
        // Every icon is reset to 2.938 first, so a smaller size from an earlier prize never
        // sticks; the listed ids then get 2.581.
        prizeItem.rectTransform.sizeDelta = new Vector2(2.938f, 2.938f);

        switch (_id)
        {
            case "10":
            case "29":
            case "14":
            case "9":
            case "7":
            case "18":
            case "23":
            case "15":
            case "21":
            case "8":
            case "5":
                prizeItem.rectTransform.sizeDelta = new Vector2(2.581f, 2.581f);
                break;
        }
    }

    public void Close()
    {
        // The rating prompt appears only when the saved level is exactly 11, 23 or 35.
        if (pd.saveData.level == 11 || pd.saveData.level == 23 || pd.saveData.level == 35) 
        {
            GeneralServices.AskRate();
        }

        this.gameObject.SetActive(false);

        gv.core.SendNextUnlockMessage();
        gv.core.smashManager.BeginSmashing();
    }
    // Update is called once per frame
    void Update () {
	
	}
}
