/*
 * Drives a gesture effect in one of three modes chosen by m_Gesture. In PRESS, UseInit shows the
 * object at a position and Update hides it again after the curve animation's duration. In HOVER,
 * UseInit shows it and plays the particles until init hides and clears them. In DRAG, init only
 * stops the particles, and OnDragOver destroys the object once the trail has faded. m_Enable is
 * true between UseInit and the next init.
 */
using UnityEngine;

public class CSEffectGesture : MonoBehaviour
{
	public enum GESTURE
	{
		PRESS,
		HOVER,
		DRAG
	}

	public GESTURE m_Gesture;

	public RenderQueueModifier m_RenderQM;

	public ParticleSystem m_Partical;

	public TrailRenderer m_Trail;

	private float m_Timer;

	private NcCurveAnimation m_NcCurveAnimation;

	public bool m_Enable { get; private set; }

	private void Awake()
	{
	}

	private void Start()
	{
		if (m_Gesture == GESTURE.PRESS)
		{
			// This must be set before init, which reads its duration to load the countdown.
			m_NcCurveAnimation = base.gameObject.GetComponentInChildren<NcCurveAnimation>();
			init();
		}
		else if (m_Gesture == GESTURE.HOVER)
		{
			init();
		}
	}

	public void init()
	{
		if (m_Gesture == GESTURE.PRESS)
		{
			m_Enable = false;
			// Preloads the countdown for Update; for example, a duration of 0.5 hides the effect
			// about 0.5 s after UseInit.
			m_Timer = m_NcCurveAnimation.m_fDurationTime;
			base.gameObject.SetActive(false);
		}
		else if (m_Gesture == GESTURE.DRAG)
		{
			m_Enable = false;
			m_Partical.Stop();
			m_Partical.Clear();
		}
		else if (m_Gesture == GESTURE.HOVER)
		{
			base.gameObject.SetActive(false);
			m_Enable = false;
			m_Partical.Stop();
			m_Partical.Clear();
		}
	}

	public void UseInit(Vector3 targetPos)
	{
		if (m_Gesture == GESTURE.PRESS)
		{
			base.gameObject.SetActive(true);
			if (m_NcCurveAnimation != null)
			{
				m_NcCurveAnimation.ResetAnimation();
			}
			base.transform.position = targetPos;
			m_Enable = true;
		}
		else if (m_Gesture == GESTURE.HOVER)
		{
			base.gameObject.SetActive(true);
			m_Partical.Play();
			base.transform.position = targetPos;
			m_Enable = true;
		}
	}

	private void Update()
	{
		// Only PRESS counts down. At zero, init hides the object and reloads the timer for the
		// next UseInit.
		if (m_Enable && m_Gesture == GESTURE.PRESS)
		{
			if (m_Timer > 0f)
			{
				m_Timer -= Time.deltaTime;
				return;
			}
			init();
		}
	}

	public void OnDragOver()
	{
		// Waits for the trail lifetime plus 0.1 s; for example, a 1 s trail destroys the object at
		// 1.1 s.
		m_Timer = m_Trail.time;
		Invoke("OnDestoryMySelf", m_Timer + 0.1f);
	}

	private void OnDestoryMySelf()
	{
		if (base.gameObject != null)
		{
			Object.Destroy(base.gameObject);
		}
	}
}
