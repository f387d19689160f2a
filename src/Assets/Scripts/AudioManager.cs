/*
 * Pairs an AudioSource and its Transform with an in-use flag, serializable for the inspector.
 */
using UnityEngine;
[System.Serializable]
public class AudioObject
{
	public AudioSource m_Source = null;
	public bool m_IsUse = false;
	public Transform m_ThisT = null;

	public AudioObject(AudioSource src, Transform t)
	{
		m_Source = src;
		m_ThisT = t;
	}
}
