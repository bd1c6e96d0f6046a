/*
 * Holds references to the UI images, texts and mask of the smashable block, which SmashManager
 * shows, hides and swaps as the block is hit.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SmashObj : MonoBehaviour
{
    public TextMeshProUGUI countTxt;
    public TextMeshProUGUI lvlTxt;
    public GameObject sticker;
    public Image objShadow;
    public Image levelCap;
    public Image objCap;
    public Image objRef;
    public GameObject mask;
    public Image objCapFlash;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void RevealItem()
    {

    }

    
}
