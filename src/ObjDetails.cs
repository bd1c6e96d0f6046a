/*
 * Fills the localized labels of an object-details panel and shows the golden brick's price per
 * piece, which scales with the saved marketing level.
 */
using TMPro;
using UnityEngine;

public class ObjDetails : MonoBehaviour
{
    public TextMeshProUGUI objName;
    public TextMeshProUGUI objValue;
    public TextMeshProUGUI goldObjName;
    public TextMeshProUGUI goldObjValue;
    public TextMeshProUGUI rareTxt;
    public GameObject RareRef;
    public GameObject GoldTxtRef;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
     
    }

    public void Setup() {
        Localizer.str(this.rareTxt, "rare");
        Localizer.str(this.goldObjName, "goldenBrick");
       
        this.Refresh();
    }

    public void Refresh() {
        // With marketing at 2 the text reads the dollar symbol, 6, "/" and the localized word for
        // piece.
        this.goldObjValue.text = gv.dollarSymbol + (3 * pd.saveData.marketing) + "/" + Localizer.GetString("piece");
    }
}
