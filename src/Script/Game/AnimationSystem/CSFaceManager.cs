/*
 * Drives a face Animator from fight values. Change maps the health fraction and rage to an
 * expression, and setting AnimationState plays the Animator state named exactly like the enum
 * member. While Battle is playing, a timed blink loop runs: CloseEye plays Battle_wink, then
 * OpenEye half a second later calls Change to pick the fight face again. Change does nothing
 * unless the shared static m_State is FIGHT.
 */
using UnityEngine;


[System.Serializable]
public class CSFaceManager : MonoBehaviour
{
	public static FACE_STATE m_State;
	private ANIMATIONSTATE m_AnimationState;
	private float m_PercentBlood;
	private float m_Rage;
	private string m_AnimatorState;

	public Animator m_Animator;

	public ANIMATIONSTATE AnimationState
	{
		get
		{
			return m_AnimationState;
		}
		set
		{
			m_AnimationState = value;
			ChangeState((int)m_AnimationState);
		}
	}

	public float PercentBlood
	{
		set
		{
			m_PercentBlood = value;
		}
	}

	public float Rage
	{
		set
		{
			m_Rage = value;
		}
	}

	public enum ANIMATIONSTATE
	{
		Normal = 0,
		Normal_talk,
		Normal_wink,
		Damage,
		Down,
		Emotion_happy,
		Battle,
		Battle_wink,
		Angry,
		HP_low_Angry,
		HP50,
		HP20,
		Attack,
		Max,
	}

	public enum FACE_STATE
	{
		NORMAL,
		FIGHT,
	}

	void Update()
	{
	}

	public void Change()
	{
		if (m_State != FACE_STATE.FIGHT)
			return;
		// Blood bands are above 0.5, above 0.2, and the rest; rage above 50 picks an angry face in
		// every band, e.g. blood 0.3 with rage 60 gives Angry, and blood 0.1 with rage 60 gives
		// HP_low_Angry.
		if (m_PercentBlood > 0.5f)
		{
			if (m_Rage > 50)
				AnimationState = ANIMATIONSTATE.Angry;
			else
				AnimationState = ANIMATIONSTATE.Battle;
		}
		else if (m_PercentBlood > 0.2f)
		{
			if (m_Rage > 50)
				AnimationState = ANIMATIONSTATE.Angry;
			else
				AnimationState = ANIMATIONSTATE.HP50;
		}
		else
		{
			if (m_Rage > 50)
				AnimationState = ANIMATIONSTATE.HP_low_Angry;
			else
				AnimationState = ANIMATIONSTATE.HP20;
		}
	}

	public void ChangeState(int State)
	{
		if (State <= (int)ANIMATIONSTATE.Max && State >= (int)ANIMATIONSTATE.Normal)
		{
			ANIMATIONSTATE m_Enum = (ANIMATIONSTATE)State;
			m_AnimatorState = m_Enum.ToString();
			DirectChange(m_AnimatorState);
		}
	}

	public void DirectChange(string Name)
	{
		// Cancels every pending Invoke on this component, so a blink scheduled for an earlier face
		// cannot overwrite the new one.
		CancelInvoke();
		if (m_Animator != null)
		{
			m_Animator.Play(Animator.StringToHash(Name));
			if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Battle"))
			{
				Invoke("CloseEye", Random.Range(1.0f, 2.0f));
			}
		}

	}

	void CloseEye()
	{
		ChangeState((int)ANIMATIONSTATE.Battle_wink);
		Invoke("OpenEye", 0.5f);
	}
	void OpenEye()
	{
		Change();
	}



}
