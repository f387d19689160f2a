/*
 * Plain data holder with an ID and four float size values, and no behavior.
 */
using UnityEngine;

public class CSModuleBreast {

	public string m_ID;

	public float m_SizeL;
	public float m_SizeM;
	public float m_SizeS;
	public float m_SizeSS;
}
