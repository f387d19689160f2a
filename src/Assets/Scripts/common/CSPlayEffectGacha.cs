/*
 * Plays the CSEffect_Base effects on this object and its children together, and after the longest
 * one, or a given end time, hides or destroys the object and calls a callback. Unlike
 * CSPlayEffect, Awake never hides the object, Start does nothing, and Play neither resets the
 * effects nor has a default callback. Instead it first plays the effect on this object itself.
 * m_PlayEnable stops a second start until PlayEnd runs, and the clone methods copy this object
 * under another parent and play the copy.
 */
using UnityEngine;

public class CSPlayEffectGacha : MonoBehaviour
{
    public bool m_IsAutoPlay = false;
    CSEffect_Base[] m_AllScript;
    System.Action m_PlayEndCB = null;
    bool m_IsAutoDestroy = false;
    bool m_IsAutoHide = false;
    bool m_PlayEnable = false;

    void Awake()
    {
        m_AllScript = gameObject.GetComponentsInChildren<CSEffect_Base>();
    }

    void Start()
    {
    }

    /// <summary>
    /// The template is switched on while it is copied, so the clone starts active, and it is
    /// switched back off afterward. The parent is set before local scale and position, so those
    /// values are relative to Attach.
    /// </summary>
    public GameObject PlayCloneGameObject(System.Action PlayEndCB, GameObject Attach, bool IsAutoDestroy = false, bool IsAutoHide = true, System.Nullable<Vector3> LocalPosition = null)
    {
        Vector3 localPosition = LocalPosition == null ? Vector3.zero : (Vector3)LocalPosition;
        this.gameObject.SetActive(true);
        GameObject NewEffect = GameObject.Instantiate(this.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NewEffect.transform.parent = Attach.transform;
        NewEffect.transform.localScale = Vector3.one;
        NewEffect.transform.localPosition = localPosition;
        NewEffect.SetActive(true);
        this.gameObject.SetActive(false);

        NewEffect.gameObject.GetComponentInChildren<CSPlayEffectGacha>().Play(PlayEndCB, IsAutoDestroy, float.MaxValue, IsAutoHide);
        return NewEffect;
    }
    /// <summary>
    /// Same copy-and-play steps as PlayCloneGameObject, with an optional scale, and it returns the
    /// clone's play time.
    /// </summary>
    public float PlayClone(System.Action PlayEndCB, GameObject Attach, bool IsAutoDestroy = false, bool IsAutoHide = true,
        System.Nullable<Vector3> LocalPosition = null, System.Nullable<Vector3> LocalScale = null)
    {
        Vector3 localPosition = LocalPosition == null ? Vector3.zero : (Vector3)LocalPosition;
        Vector3 localScale = LocalScale == null ? Vector3.one : (Vector3)LocalScale;
        this.gameObject.SetActive(true);
        GameObject NewEffect = GameObject.Instantiate(this.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NewEffect.transform.parent = Attach.transform;
        NewEffect.transform.localScale = localScale;
        NewEffect.transform.localPosition = localPosition;

        NewEffect.SetActive(true);
        this.gameObject.SetActive(false);

        return NewEffect.gameObject.GetComponentInChildren<CSPlayEffectGacha>().Play(PlayEndCB, IsAutoDestroy, float.MaxValue, IsAutoHide);
    }

    /// <summary>
    /// If this object has no CSEffect_Base of its own, GetComponent gives null and the call throws.
    /// </summary>
    public float Play(System.Action PlayEndCB, bool IsAutoDestroy = false, float EndTime = float.MaxValue, bool IsAutoHide = true)
    {
        m_IsAutoDestroy = IsAutoDestroy;
        m_IsAutoHide = IsAutoHide;
        float SpendTime = 0.0f;
        if (m_PlayEnable == false)
        {
            m_PlayEnable = true;
            this.gameObject.SetActive(true);
            m_PlayEndCB = PlayEndCB;
            if (m_AllScript != null)
            {
                // This effect's time counts toward SpendTime even when it is longer than EndTime.
                // Since m_AllScript includes this object, the same effect gets Play again in the
                // loop unless its time exceeds EndTime.
                CSEffect_Base one = GetComponent<CSEffect_Base>();
                one.Play();
                if (one.GetSpendTime() > SpendTime)
                {
                    SpendTime = one.GetSpendTime();
                }
                foreach (CSEffect_Base script in m_AllScript)
                {
                    if (script.GetSpendTime() > EndTime)
                    {
                        continue;
                    }
                    script.Play();
                    if (script.GetSpendTime() > SpendTime)
                    {
                        SpendTime = script.GetSpendTime();
                    }
                }
            }

            // An explicit EndTime replaces the computed time, whether it is shorter or longer.
            if (EndTime != float.MaxValue)
            {
                SpendTime = EndTime;
            }
            CancelInvoke();
            Invoke("PlayEnd", SpendTime);
        }

        return SpendTime;
    }

    public void Clear()
    {
        if (m_AllScript != null)
        {
            foreach (CSEffect_Base script in m_AllScript)
            {
                script.Clear();
            }
        }
    }

    public void SetEnable(bool IsEnable)
    {
        m_PlayEnable = IsEnable;
    }

    /// <summary>
    /// Clears the busy flag first, so the callback may start a new Play; a pending destroy still
    /// removes the object afterward.
    /// </summary>
    private void PlayEnd()
    {
        m_PlayEnable = false;
        if (m_IsAutoHide)
        {
            gameObject.SetActive(false);
        }
        if (m_PlayEndCB != null)
        {
            m_PlayEndCB();
        }
        if (m_IsAutoDestroy)
        {
            Destroy(this.gameObject);
        }
    }
}
