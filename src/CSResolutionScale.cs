/*
 * A MonoBehaviour that holds a screen-height field, and its Start does nothing.
 */
using UnityEngine;

public class CSResolutionScale : MonoBehaviour {
	float m_manualHeight;	//螢幕高度	
	void Start () {
	}
}
