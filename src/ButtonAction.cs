using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Placeholder click target that only logs.
/// </summary>
public class ButtonAction : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void HandleClick()
	{
		Debug.Log ("I am alive!");
	}
}
