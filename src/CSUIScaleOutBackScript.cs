/*
 * Makes its transform pulse endlessly. After m_DelayTime seconds it tweens localScale to
 * m_ScaleValue times the starting scale over m_ScaleTime, then back again. Each finish callback
 * starts the opposite tween.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSUIScaleOutBackScript : MonoBehaviour
{
    public float m_ScaleValue = 1.1f;
    public float m_ScaleTime = 1.0f;
    public float m_DelayTime = 0.5f;
    protected Vector3 m_Scale ;
    protected float m_Timer ;
    protected bool m_First = true;

    void Start()
    {
        m_Timer = Time.time;
    }

    void Update()
    {
        if (m_First && Time.time - m_Timer > m_DelayTime)
        {
            // The base scale is captured at the first pulse rather than in Start, so changes made
            // during the delay become the rest size.
            m_Scale = transform.localScale;
            ScaleOut();
            m_First = false;
        }
    }

    void ScaleOut()
    {
        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop("localScale", m_Scale * m_ScaleValue);
        parms.Ease(EaseType.Linear);
        // ScaleFinish and ResetFinish start each other's tweens, so the loop has no exit
        // condition.
        parms.OnComplete(ScaleFinish);
        HOTween.To(transform, m_ScaleTime, parms);
    }

    void Reset()
    {
        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop("localScale", m_Scale);
        parms.Ease(EaseType.Linear);
        parms.OnComplete(ResetFinish);
        HOTween.To(transform, m_ScaleTime, parms);
    }

    void ScaleFinish()
    {
        Reset();
    }

    void ResetFinish()
    {
        ScaleOut();
    }
}
