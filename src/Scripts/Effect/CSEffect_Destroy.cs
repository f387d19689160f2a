/*
 * Destroys its game object once its children are gone or, in the trail mode, once it has stayed at
 * the same local position for five seconds.
 */
using UnityEngine;

public class CSEffect_Destroy : MonoBehaviour
{
	public EffectDestroy m_EffectDestroy;

	private Vector3 m_RecordPosition;

	private float m_Timer;

	private void Start()
	{
	}

	private void Update()
	{
		switch (m_EffectDestroy)
		{
		case EffectDestroy.ChildCountZero:
			if (base.transform.childCount == 0)
			{
				Object.Destroy(base.gameObject);
			}
			break;
		case EffectDestroy.UseTrailRenderer:
			// Still time adds up across separate pauses, because moving only updates the recorded
			// position and leaves m_Timer unchanged.
			if (!(m_RecordPosition != base.transform.localPosition))
			{
				if (m_Timer >= 5f)
				{
					Object.Destroy(base.gameObject);
				}
				else
				{
					m_Timer += Time.deltaTime;
				}
			}
			else
			{
				m_RecordPosition = base.transform.localPosition;
			}
			break;
		}
	}
}
