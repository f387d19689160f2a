/*
 * Scales the child camera's field of view by UIRoot.manualHeight / 640, so a height of 1280 turns
 * 60 into 120, and sets its own viewport to the full screen.
 */
using UnityEngine;

public class CSCameraFOV : MonoBehaviour
{
	void Start()
	{
		Camera MainC = gameObject.GetComponentInChildren<Camera>();
		MainC.fieldOfView = getCameraFOV(MainC.fieldOfView);

		Camera MainCamera = gameObject.GetComponent<Camera>();
		MainCamera.rect = new Rect(0,0,1,1);
	}

	float getCameraFOV(float currentFOV)
	{
		UIRoot uIRoot = UIRoot.FindObjectOfType<UIRoot>();
		float ratio	= uIRoot.manualHeight / 640.0f;
		
		return currentFOV * ratio;
	}
}
