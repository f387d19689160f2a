/*
 * Fades the sprite to m_AlphaValue over m_Time after m_DelayTime; Reset restores the alpha the
 * base class recorded in Awake.
 */
using Holoville.HOTween;
using UnityEngine;

public class CSEffect_Alpha : CSEffect_Base
{
	public float m_AlphaValue;

	public EaseType m_EaseType;

	public override void Reset()
	{
		base.Reset();
		if (m_Object != null)
		{
			m_Object.alpha = m_InitAlpha;
		}
	}

	public override void Play()
	{
		base.Play();
		if (m_Object != null)
		{
			CSCommonFunctionScript.AlphaBlending(m_Object, m_Time, m_AlphaValue, null, m_DelayTime, m_EaseType);
		}
	}
}
