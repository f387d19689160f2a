/*
 * At Start, makes the first UIBasicSprite on this object or its children pixel-perfect, if there
 * is one.
 */
using UnityEngine;

public class CSMakePixelPerfect : MonoBehaviour
{
	private UIBasicSprite m_BasicSprite;

	private void Awake()
	{
		this.m_BasicSprite = base.gameObject.GetComponentInChildren<UIBasicSprite>();
	}

	private void Start()
	{
		if (this.m_BasicSprite != null)
		{
			this.m_BasicSprite.MakePixelPerfect();
		}
	}
}
