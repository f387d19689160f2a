/*
 * Gives a GameObject a looping squash-and-stretch pulse with HOTween, which StopSoft or a disabled
 * m_Button undoes by restoring the recorded scale. Every start or stop first kills any tween on
 * the transform, so tweens never stack.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSButtonSoftScript : MonoBehaviour
{
    /// <summary>
    /// Per-axis multipliers on the recorded scale; only x and y are used, since z is always set to
    /// 1.
    /// </summary>
    public Vector3 m_SoftMeter = new Vector3(1.02f,1.02f,1.1f);
    public float m_BlendingTime = 0.45f;
    public bool m_DirectPlay = true;
    protected Vector3 m_InitialScale;
    protected UIButton m_Button;
    protected bool m_IsSoft;
    private bool m_IsInit;

    private void Init()
    {
        m_IsInit = true;
        m_Button = null;
        // Captured only on the first Init, so later restarts measure from the original scale
        // rather than a stretched one.
        m_InitialScale = transform.localScale;
    }	

    private void Start()
    {
        if (m_DirectPlay == true)
        SoftStart();
        if (m_IsInit == false)
        Init();
    }

    private void OnDestroy()
    {
        HOTween.Kill(transform);
    }
    private void Update()
    {
        if (m_Button == null)
        {
        }
        else
        {
            if (m_Button.isEnabled == true && m_IsSoft == false)
            {
                SoftStart();
            }
            else if (m_Button.isEnabled == false && m_IsSoft == true)
            {
                HOTween.Kill(transform);
                transform.localScale = m_InitialScale;
            }
        }
    }

    public void StopSoft()
    {
        if (m_IsInit == false)
        Init();
        HOTween.Kill(transform);
        transform.localScale = m_InitialScale;
    }
    public void SoftStart()
    {
        if (m_IsInit == false)
        Init();

        HOTween.Kill(transform);

        Vector3 ToScale = new Vector3(m_InitialScale.x * m_SoftMeter.x,
                                      m_InitialScale.y * m_SoftMeter.y,
                                      1);

        // With scale (1,1,1) and a meter of 1.02, the pulse starts at (1, 1.02, 1) and tweens to
        // (1.02, 1, 1), then back again.
        transform.localScale = new Vector3(m_InitialScale.x,
                                            ToScale.y,
                                            1);

        TweenParms LoopParms = new TweenParms();
        LoopParms.AutoKill(true);
        LoopParms.Prop("localScale",new Vector3(ToScale.x,
                                                m_InitialScale.y,
                                                1));
        LoopParms.Ease(EaseType.EaseOutQuad);
        // A loop count of -1 repeats forever, and YoyoInverse plays each cycle back to its start.
        LoopParms.Loops(-1, LoopType.YoyoInverse);

        // Duration varies by ±10% around m_BlendingTime, giving 0.405 to 0.495 s for 0.45, so
        // separate instances do not pulse in step.
        HOTween.To(transform, Random.Range(m_BlendingTime - (m_BlendingTime * 0.1f), m_BlendingTime + (m_BlendingTime * 0.1f)), LoopParms); 

        m_IsSoft = true;
    }
}
