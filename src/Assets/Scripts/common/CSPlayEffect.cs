/*
 * Plays a group of CSEffect_Base effects found on this object and its children as one effect, and
 * after the longest of them, or a given end time, runs PlayEnd to hide or destroy the object and
 * call a callback. Play is the entry point. m_PlayEnable blocks a second start until PlayEnd
 * clears it, and SetEnable lets other code set that flag directly. PlayClone and
 * PlayCloneGameObject copy this object under another parent and play the copy, so the template can
 * be reused.
 */
using UnityEngine;

public class CSPlayEffect : MonoBehaviour
{
    public bool m_IsAutoPlay = false;
    public float m_DelayTime = 0.0f;
    public float m_OneTime = 0.0f;
    CSEffect_Base[] m_AllScript;
    System.Action m_PlayEndCB = null;
    bool m_IsAutoDestroy = false;
    bool m_IsAutoHide = false;
    bool m_PlayEnable = false;

    void Awake()
    {
        // Collected once here; this includes any CSEffect_Base on this object itself, and effects
        // added later are not seen.
        m_AllScript = gameObject.GetComponentsInChildren<CSEffect_Base>();

        if (m_IsAutoPlay == false)
        {
            gameObject.SetActive(false);
        }
    }
    void Start()
    {
        if (m_IsAutoPlay == true)
        {
            Play(null);
        }
    }
    /// <summary>
    /// The template is switched on while it is copied, so the clone is created active and its Awake
    /// runs during Instantiate. A clone whose Awake hides it is switched on again, and the template
    /// is switched back off. Setting parent keeps world position, so local scale and position are
    /// set afterward.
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

        NewEffect.gameObject.GetComponentInChildren<CSPlayEffect>().Play(PlayEndCB, IsAutoDestroy, float.MaxValue, IsAutoHide);
        return NewEffect;
    }
    /// <summary>
    /// Same as PlayCloneGameObject, with an optional scale, but it returns the clone's play time
    /// instead of the clone.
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

        return NewEffect.gameObject.GetComponentInChildren<CSPlayEffect>().Play(PlayEndCB, IsAutoDestroy, float.MaxValue, IsAutoHide);
    }

    /// <summary>
    /// The destroy and hide flags are stored even when a play is already running, but the callback
    /// is not, and then 0 is returned. Example: effects of 1.5s and 2.0s with the default EndTime
    /// end at 2.0s. With EndTime 1.8, the 2.0s effect is reset but not played, and PlayEnd runs at
    /// 1.8s.
    /// </summary>
    public float Play(System.Action PlayEndCB = null, bool IsAutoDestroy = false, float EndTime = float.MaxValue, bool IsAutoHide = true)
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
                foreach (CSEffect_Base script in m_AllScript)
                {
                    script.Reset();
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

            if (EndTime != float.MaxValue)
            {
                SpendTime = EndTime;
            }
            // Drops any PlayEnd still pending, so only this play's end is scheduled.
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
    /// Order matters: the object is hidden and the callback runs before any Destroy, so the
    /// callback still sees a live object.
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
