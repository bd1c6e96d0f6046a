using UnityEngine;

public class CamShakeSimple : MonoBehaviour {


	/// <summary>
	/// Must be set before shaking, since StopShaking snaps the camera to it.
	/// </summary>
	public Vector3 originalCameraPosition;
	float shakeAmt;
	public Camera mainCamera;

	public void StartShake()
	{
		shakeAmt = 0.1f; //the camera will never have to shake more than .1 on either x or y axis
		InvokeRepeating ("CameraShake", 0, .01f); //repeatedly shake every .01 seconds, this will last till StopShaking is called
		// Roughly 15 shakes at 0.01 s steps before stopping, limited by frame rate.
		Invoke ("StopShaking", 0.15f); //stop shaking after .15 seconds
	}
		
	public void CameraShake()
	{
		if(shakeAmt>0) //as long as there is some shakeAmt, shake the camera
		{
			// Random.value in 0..1 maps to -shakeAmt..+shakeAmt, for example 0.75 gives 0.05.
			float quakeAmt = Random.value*shakeAmt*2 - shakeAmt; //get a random quake up to the shake amt
			Vector3 pp = mainCamera.transform.position;
			pp.y+= quakeAmt; // can also add to x and/or z
			quakeAmt = Random.value*shakeAmt*2 - shakeAmt; //do that again for the x value
			pp.x+= quakeAmt;
			mainCamera.transform.position = pp; //set the camera position
		}
	}
	public void StopShaking()
	{
		CancelInvoke("CameraShake"); //stops the invoked repeats of CameraShake
		mainCamera.transform.position = originalCameraPosition; //put the camera back to where it was
	}



}
