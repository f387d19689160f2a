/*
 * After m_DelayTime, plays the audio source and sends m_FunName, with this game object as its
 * argument, to m_TargetObject, but only while the component is enabled and sound is on.
 */
using UnityEngine;

public class CSEffect_Sound : CSEffect_Base
{
	public AudioSource m_Sound;

	/// <summary>
	/// Kept by OnEnable and OnDisable so that PlaySound can skip a delayed call arriving while the
	/// component is disabled.
	/// </summary>
	private bool m_IsEnable;

	public override void Reset()
	{
	}

	public override void Play()
	{
		Invoke("PlaySound", m_DelayTime);
	}

	private void OnEnable()
	{
		m_IsEnable = true;
	}

	private void OnDisable()
	{
		m_IsEnable = false;
	}

	private void PlaySound()
	{
		if (m_IsEnable && CSAudioManager.IsSound)
		{
			if (m_Sound != null)
			{
				m_Sound.Play();
			}
			if (m_TargetObject != null)
			{
				// With DontRequireReceiver, a target lacking that method raises no error.
				m_TargetObject.SendMessage(m_FunName, base.gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
