/*
 * Moves the object back and forth forever between its local position and an offset target with a
 * HOTween yoyo loop. The loop can start automatically after a delay, and destroying the object
 * kills its tweens.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSMoveEffect : MonoBehaviour 
{
	public float m_Move;
	public bool m_IsAutoPlay;
	public bool m_IsRight;
	public float m_DelayTime;
	public bool m_Inverse;

	// Use this for initialization
	void Start () 
	{
		if( m_IsAutoPlay )
		{
			Invoke("MoveStart", m_DelayTime);
		}
	}

	void OnDestroy()
	{
		MoveStop();
	}

	public void MoveStop()
	{
		HOTween.Kill(transform);
	}

	public void MoveStart()
	{
		Vector3 pos = transform.localPosition;

		// A non-zero m_MoveDir overrides m_Move. Otherwise, with m_Move 10 and both flags off, y
		// moves from 0 to 10 and back, taking 0.45 seconds per leg.
		if (m_MoveDir != Vector3.zero)
		{
			pos += m_MoveDir;
		}
		else	
		if( m_IsRight == false )
		{
			if( m_Inverse == false)
				pos.y += m_Move;
			else
				pos.y -= m_Move;
		}
		else
		{
			if( m_Inverse == false)
				pos.x += m_Move;
			else
				pos.x -= m_Move;
		}

		TweenParms parms = new TweenParms();
		parms.AutoKill(true);
		parms.Prop("localPosition", pos);
		parms.Loops(-1, LoopType.YoyoInverse);
		HOTween.To(transform, m_BlendingTime, parms);
	}

	public float m_BlendingTime = 0.45f;
	public Vector3 m_MoveDir = Vector3.zero; //移动的距离，如果此项不为0的话
}
