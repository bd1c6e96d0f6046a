/*
 * On start, registers the Google Play app ID with AppsFlyer, then initializes it with the Android
 * key and the callback receiver name.
 */
using UnityEngine;

public class AF : MonoBehaviour {

	private string API_KEY = "YOUR_APPSFLYER_DEV_KEY";
	private string APPLE_ID = "YOUR_APPLE_APP_ID";
	private string API_KEY_ANDROID = "YOUR_APPSFLYER_DEV_KEY";
	private string GP_ID = "YOUR_GOOGLE_PLAY_APP_ID";

	// Use this for initialization
	void Start () {
		AppsFlyer.setAppID (GP_ID);
		AppsFlyer.init (API_KEY_ANDROID, "AppsFlyerTrackerCallbacks");

		Debug.Log ("DONE AF");
	}
	
}
