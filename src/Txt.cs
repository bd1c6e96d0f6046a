/*
 * BaseObj wrapper around a TextMeshPro component whose text property tolerates a missing
 * component: reading returns a fixed placeholder string, and writing logs through Util.trace and
 * is ignored.
 */
using UnityEngine;
using TMPro;

public class Txt : BaseObj {

    public TextMeshProUGUI txt;

	// Use this for initialization
	void Start () {
	}
	
	void Update () {
    }

    public string text
    {
        get 
        {
            if (txt == null)
            {
                return "TXT WAS NULL";
            }
            return txt.text;
        }
        set
        {
            if (txt == null)
            {
                Util.trace("SET TEXT BUT WAS NULL");
                return;
            }
            txt.text = value;
        }
    }

    public void SetStroke(string _color, double amt, double face) 
    {
    }
}
