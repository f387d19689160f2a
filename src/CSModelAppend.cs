/*
 * Component holding two inspector strings; its Start and Update do nothing.
 */
using UnityEngine;

public class CSModelAppend : MonoBehaviour {

	public string m_AppendEffect;
	public string m_AppendObject;
	void Start () {
	
	}
	
	void Update () {
	
	}
}
