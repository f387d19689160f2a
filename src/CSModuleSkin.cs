/*
 * Plain data holder with an ID and red, green and blue float channels.
 */
using UnityEngine;

public class CSModuleSkin {

	public string m_ID;
	
	public float m_ColorR;
	public float m_ColorG;
	public float m_ColorB;
}
