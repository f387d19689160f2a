using UnityEngine;
using UnityEngine.UI;

public class AutoCheckFBLogin : MonoBehaviour {

    public Text Tx;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Checked every frame: scene index 1 loads as soon as the label reads anything but
        // "HELLO!".
        if (Tx.text != "HELLO!")
        {
            Application.LoadLevel(1);
        }   
	}
}
