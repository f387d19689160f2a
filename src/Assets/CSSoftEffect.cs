/*
 * Pulses an object's scale up and back with a looping tween. Awake records the starting scale and
 * the enlarged x and y. SoftStart resets the scale and tweens to the enlarged size in yoyo loops.
 * SoftStop, which also runs when the loops complete or the object is destroyed, kills tweens on
 * the transform and allows a restart.
 */
using UnityEngine;

public class CSSoftEffect : MonoBehaviour
{
    public Vector3 m_SoftMeter = new Vector3(1.02f, 1.02f, 1.1f);
    public float m_BlendingTime = 0.45f;

    public bool m_IsAutoPlay = false;
    public int m_Times = -1;    // -1 = loop forever

    protected Vector3 m_InitialScale;
    protected Vector3 m_TargetScale;

    void Awake()
    {
        m_InitialScale = transform.localScale;
        // Only the x and y factors of m_SoftMeter are used; z is fixed at 1.
        m_TargetScale = new Vector3(m_InitialScale.x * m_SoftMeter.x, m_InitialScale.y * m_SoftMeter.y, 1);
    }

    private bool m_IsPlay = false;

    void Start()
    {
        if (m_IsAutoPlay)
        {
            SoftStart();
        }
    }

    void OnDestroy()
    {
        SoftStop();
    }

	public void SoftInit()
    {
        transform.localScale = new Vector3(m_InitialScale.x, m_InitialScale.y, 1);
    }

    public void SoftStop()
    {
        m_IsPlay = false;
        // Killing by target stops every HOTween tween on this transform, not just the pulse.
        Holoville.HOTween.HOTween.Kill(transform);
    }

    public void SoftEnd()
    {
        SoftStop();
    }

    public void SoftStart()
    {
        // The flag stops a second call from starting another tween while one is playing.
        if (!m_IsPlay)
        {
            m_IsPlay = true;
            transform.localScale = m_InitialScale;

            transform.localScale = new Vector3(m_InitialScale.x, m_InitialScale.y, 1);

            Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();

            parms.AutoKill(true);
            parms.Prop("localScale", new Vector3(m_TargetScale.x, m_TargetScale.y, 1));
            parms.Ease(Holoville.HOTween.EaseType.EaseOutQuad);
            parms.Loops(m_Times, Holoville.HOTween.LoopType.Yoyo);
            parms.OnComplete(SoftEnd);

            Holoville.HOTween.HOTween.To(transform, m_BlendingTime, parms);
        }
    }
}
