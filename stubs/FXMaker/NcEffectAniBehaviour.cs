// Stand-in for the FXMaker plug-in (NcEffectAniBehaviour): an effect animation with nothing drawn; when its time has run
// (from enabling or ResetAnimation) it sends the end-of-animation message it was given.
using UnityEngine;

public class NcEffectAniBehaviour : MonoBehaviour
{
    private GameObject m_OnEndAniObject;
    private string m_OnEndAniFunction;
    private float m_AniTime;
    private bool m_Ended;

    // How long one play lasts; a plain effect animation has no length of its own.
    protected virtual float AnimationLength
    {
        get { return 0f; }
    }

    public void SetCallBackEndAnimation(GameObject callBackObject, string nameFunction)
    {
        m_OnEndAniObject = callBackObject;
        m_OnEndAniFunction = nameFunction;
    }

    public virtual void ResetAnimation()
    {
        m_AniTime = 0f;
        m_Ended = false;
    }

    void OnEnable()
    {
        ResetAnimation();
    }

    void Update()
    {
        if (m_Ended)
        {
            return;
        }
        m_AniTime += Time.deltaTime;
        if (m_AniTime >= AnimationLength)
        {
            m_Ended = true;
            if (m_OnEndAniObject != null && !string.IsNullOrEmpty(m_OnEndAniFunction))
            {
                m_OnEndAniObject.SendMessage(m_OnEndAniFunction, null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
