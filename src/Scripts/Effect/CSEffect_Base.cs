/*
 * Base for the sprite effects. Awake records the sprite's starting local position, scale, rotation
 * and alpha, which subclasses restore in Reset, while Play starts their tweens. Clear kills any
 * tweens on the sprite.
 */
using Holoville.HOTween;
using UnityEngine;

public class CSEffect_Base : MonoBehaviour
{
	protected UIBasicSprite m_Object;

	public float m_Time;

	public float m_DelayTime;

	public GameObject m_TargetObject;

	public string m_FunName;

	protected Vector3 m_InitPos;

	protected Vector3 m_InitScele;

	protected Quaternion m_InitRotate;

	protected float m_InitAlpha;

	private void Awake()
	{
		m_Object = GetComponent<UIBasicSprite>();
		// Without a UIBasicSprite, m_Object stays null and the initial values keep their defaults.
		if (m_Object != null)
		{
			m_InitPos = m_Object.transform.localPosition;
			m_InitScele = m_Object.transform.localScale;
			m_InitRotate = m_Object.transform.localRotation;
			m_InitAlpha = m_Object.alpha;
		}
	}

	public void Clear()
	{
		if (m_Object != null)
		{
			HOTween.Kill(m_Object);
		}
	}

	public virtual void Reset()
	{
	}

	public virtual void Play()
	{
	}

	public float GetSpendTime()
	{
		// For example, m_Time 0.5 with m_DelayTime 0.2 gives 0.7.
		return m_Time + m_DelayTime;
	}

	public float GetDelayTime()
	{
		return m_DelayTime;
	}
}
