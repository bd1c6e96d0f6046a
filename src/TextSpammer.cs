using UnityEngine;
using TMPro;

/// <summary>
/// Only exposes a TextMeshProUGUI field for the inspector.
/// </summary>
public class TextSpammer : MonoBehaviour {

    public TextMeshProUGUI txt;

	// Use this for initialization
	void Start () {
	}
	
	void Update () {
    }
}
