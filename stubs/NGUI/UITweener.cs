// Stand-in for NGUI (UITweener): a tween advances linearly with the engine's frame clock in Update.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Update moves the factor by deltaTime over duration, wrapping it for Loop and reflecting it for
/// PingPong; Once clamps it, disables the tween and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Style style = Style.Once;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection = 1f;

    void Update()
    {
        mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
        if (style == Style.Loop && mFactor > 1f)
        {
            mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        else if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        OnUpdate(mFactor);
    }

    public void ResetToBeginning()
    {
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor);
    }

    // Start again from the current value, used by the Begin helpers.
    protected void Restart(float time)
    {
        duration = time;
        style = Style.Once;
        mFactor = 0f;
        mDirection = 1f;
        enabled = true;
        if (time <= 0f)
        {
            OnUpdate(1f);
            enabled = false;
        }
    }

    protected abstract void OnUpdate(float factor);
}
