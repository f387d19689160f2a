using UnityEngine;

public class LoadingScen2 : MonoBehaviour {
	public GameObject Img;
	public GameObject OffImg;
	public float Tmr;
	// Use this for initialization
	void Start () {
		Img.SetActive (true);
		Tmr = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time-Tmr > 2f) {
			OffImg.SetActive (false);
		}
		// Scene 2 loads 0.2 s after OffImg hides; resetting Tmr avoids reloading every frame.
		if (Time.time-Tmr > 2.2f) {
			Application.LoadLevel(2);
			Tmr = Time.time;
		}

	}
}
