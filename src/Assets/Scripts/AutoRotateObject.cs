/*
 * Loops the "idle1" animation and spins the object about its Y axis while rotating is on. Each
 * click toggles rotation and reverses the direction on resume.
 */
using UnityEngine;

public class AutoRotateObject : MonoBehaviour 
{

	private float speed = 50f;
	public int dir = 1;
	private bool rotating;
	// Use this for initialization
	void Start () {

		GetComponent<Animation> ().GetClip ("idle1").wrapMode = WrapMode.Loop;
		GetComponent<Animation> ().Play ("idle1");
		speed += Random.Range (-10f, 10f);
		rotating = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (rotating)
			transform.Rotate (Vector3.up * 60  * Time.deltaTime * dir);
	}

	void OnMouseDown() {
		rotating = !rotating;
		if (rotating) {
			dir = (dir<0) ? 1 : -1;
		}
	}
}
