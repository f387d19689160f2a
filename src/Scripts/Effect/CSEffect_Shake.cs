/*
 * Shakes the sprite along m_ShakeDir with the given amplitude and period over m_Time, after
 * m_DelayTime.
 */
using Holoville.HOTween;
using UnityEngine;

public class CSEffect_Shake : CSEffect_Base
{
	public Vector3 m_ShakeDir;

	public float m_ShakeAmplitude;

	public float m_ShakePeriod;

	public EaseType m_EaseType;

	/// <summary>
	/// Restores no transform value, so the sprite stays wherever the shake leaves it.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
	}

	public override void Play()
	{
		if (m_Object != null)
		{
			CSCommonFunctionScript.Shake(m_Object.transform, m_Time, m_ShakeDir, m_ShakeAmplitude, m_ShakePeriod, null, m_DelayTime, m_EaseType);
		}
	}
}
