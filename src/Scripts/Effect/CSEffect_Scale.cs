/*
 * Tweens the sprite's local scale to m_Scale over m_Time, and once m_DelayTime has passed sends
 * m_FunName to m_TargetObject.
 */
using Holoville.HOTween;
using UnityEngine;

public class CSEffect_Scale : CSEffect_Base
{
	public Vector3 m_Scale;

	public EaseType m_EaseType;

	public override void Reset()
	{
		base.Reset();
		if (m_Object != null)
		{
			m_Object.transform.localScale = m_InitScele;
		}
	}

	public override void Play()
	{
		base.Play();
		if (m_Object != null)
		{
			CSCommonFunctionScript.LocalScaleTo(m_Object.transform, m_Scale, m_Time, m_EaseType, null, m_DelayTime);
		}
		// The message fires when the tween begins, and it is scheduled even when there is no
		// sprite.
		Invoke("PlayFunction", m_DelayTime);
	}

	private void PlayFunction()
	{
		if (!(m_TargetObject == null))
		{
			m_TargetObject.SendMessage(m_FunName);
		}
	}
}
