using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// the base button in the game, add the Image and the Collider2D to make your buttons

public class BaseButton : BaseObj, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
	public Txt txt;
	public GameObject imgContainer;
	public string myType = string.Empty;

    // Use this for initialization
    void Start () {
	    
	}

	public void Setup (){
	}

	// Update is called once per frame
	void Update () {
	    
	}

	/// <summary>
	/// Builds the label on demand, so a button needs no text until text is first assigned.
	/// </summary>
	public void SetTextRef(){ //set your optional text here, aligns center both vertically and horizontally
		txt = Util.MakeText (gameObject, Fonts.Base, 24, Color.white, TMPro.TextAlignmentOptions.Center);
		// Small upward nudge so the centred label sits visually in the middle.
		txt.y = .01f;//adjustment
	}

	public string text { //dynamically set and access the text
		get { 
			// Returns the literal "null" rather than null when no label exists, so callers can
			// compare strings without a null check.
			if(txt == null){return "null";
			} else { return txt.text; }	
		}

		set {
			if(txt == null){SetTextRef();} //if the text doesn't exist
			txt.text = value;
		}
	}



	public void OnPointerDown(PointerEventData pointerEventData){
		if(touchable == false){return;}
		
	}

	public void OnPointerUp(PointerEventData pointerEventData){
		
	}

	/// <summary>
	/// Sends myType to the core on every click; touchable is not checked here, so disabling a
	/// button does not stop this report.
	/// </summary>
	public void OnPointerClick(PointerEventData pointerEventData){
		//on click, tell the MachineCore what the button is
		gv.core.ButtonClick (myType, this);
	}

}
