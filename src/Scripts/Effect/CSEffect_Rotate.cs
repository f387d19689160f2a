/*
 * Tweens the sprite's local rotation toward m_Rotate over m_Time after m_DelayTime; Reset puts
 * back the rotation recorded in the base class Awake.
 */
using Holoville.HOTween;
using static Holoville.HOTween.Core.TweenDelegate;
using UnityEngine;

public class CSEffect_Rotate : CSEffect_Base
{
	public Vector3 m_Rotate;

	public EaseType m_EaseType;

	public override void Reset()
	{
		base.Reset();
		if (m_Object != null)
		{
			m_Object.transform.localRotation = m_InitRotate;
		}
	}

	public override void Play()
	{
		base.Play();
		if (m_Object != null)
		{
			CSCommonFunctionScript.LocalRotateTo(m_Object.transform, m_Rotate, m_Time, m_EaseType, null, m_DelayTime);
		}
	}
}
