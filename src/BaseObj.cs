using UnityEngine;
using UnityEngine.UI;

//This class is the base class from which all other objects inherit. All objects are given a RectTransform, created with the script,
//for their position and size in UI coordinates, a touchable variable, and various methods to get and set position and animate.

public class BaseObj : MonoBehaviour
{

	public bool touchable = true; //if someone can touch the button and have it respond
	public RectTransform _trans; 
	public Image _img;
    // Use this for initialization
    void Start () {
	    
	}
    
	// Update is called once per frame
	void Update () {
	    
	}

	/// <summary>
	/// Properties call this lazily, so they work even before Start has run.
	/// </summary>
	public void SetTrans(){
		//set the RectTransform
		_trans = gameObject.GetComponent<RectTransform>();
	}

	public double rotation{ //allows the button to be rotated
		get {
			if(_trans == null){SetTrans();}
			// Returns the raw quaternion z component, not an angle in degrees.
			return _trans.localRotation.z;
		}
		set {
			if(_trans == null){SetTrans();}
			// Writes z straight into a quaternion built from world rotation parts, so the value is
			// not degrees and the result is not normalised.
			_trans.localRotation = new Quaternion( _trans.rotation.x,  _trans.rotation.y, (float)value,  _trans.rotation.w);
		}
	}

	public double y{ //y position
		get {
			
			if(_trans == null){SetTrans();}
			return _trans.anchoredPosition.y;
		}
		set {
			
			if(_trans == null){SetTrans();}
			// Setting y keeps x and always zeroes any z in anchoredPosition.
			_trans.anchoredPosition = new Vector3(_trans.anchoredPosition.x, (float) value, 0);

		}
	}
	public double x{ //x position
		get {
			
			if(_trans == null){SetTrans();}
			return _trans.anchoredPosition.x;
		}
		set {
			
			if(_trans == null){SetTrans();}
			_trans.anchoredPosition = new Vector3((float) value, _trans.anchoredPosition.y, 0);

		}
	}
	public double z{ //z position
		get {
			
			if(_trans == null){SetTrans();}
			// Reads the Transform directly because anchoredPosition has no depth.
			return gameObject.transform.localPosition.z;
		}
		set {
			
			if(_trans == null){SetTrans();}
			gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, (float) value);

		}

	}
	public double scale{ //global button scale
		get {
			
			if(_trans == null){SetTrans();}
			return _trans.localScale.x;
		}
		set {
			
			if(_trans == null){SetTrans();}
			// Scale is uniform on x and y; z scale is forced to zero.
			_trans.localScale = new Vector3((float)value, (float)value, 0);

		}
	}
	public double alpha{ //alpha of the button image
		// Alpha is only set through the tween, so there is no stored value to read and this always
		// returns 0.
		get {Util.trace("Don't check alpha this way!");return 0; }
		set {
			TweenHelper.Animate(this, 0, new TweenOptions { alpha = value});}
	}
	public bool active{ //simple active variable
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive (value); }
	}

	public RectTransform trans { //return the RectTransform
		get {
			return gameObject.GetComponent<RectTransform>();
		}
	}

}
