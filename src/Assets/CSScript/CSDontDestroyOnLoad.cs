/*
 * Keeps the game object carrying this component alive across scene loads.
 */
using UnityEngine;

public class CSDontDestroyOnLoad : MonoBehaviour {
	
	private void Awake ()
	{
		DontDestroyOnLoad(this);
	}
}
