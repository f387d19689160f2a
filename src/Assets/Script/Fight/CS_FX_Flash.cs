/*
 * Plays a child effect animation at a random offset, with an optional random delay, and repeats it
 * a set number of times before hiding itself. Awake stores the rest position. Start hooks PlayEnd
 * to the end of the animation and hides the object. Play then arms the run, and PlayStart and
 * PlayEnd alternate, with PlayDelay between repeats, until m_AccTimes reaches m_Times.
 */
using UnityEngine;

/// <summary>
/// Flash 特效顯示特效後隨機偏移
/// </summary>
public class CS_FX_Flash : MonoBehaviour {

    NcEffectAniBehaviour m_NcEffectAniBehaviour;
    Vector3 m_InitPos;
    Vector3 m_OffsetPos;
    float m_DelayTime;
    int m_AccTimes;
    int m_Times;

    void Awake()
    {
        m_InitPos = this.gameObject.transform.localPosition;
    }

    void Start()
    {    
        m_NcEffectAniBehaviour = this.gameObject.GetComponentInChildren<NcEffectAniBehaviour>();

        if (m_NcEffectAniBehaviour != null)
        {
            // PlayEnd is registered by name on this GameObject, so renaming it breaks the repeat
            // loop.
            m_NcEffectAniBehaviour.SetCallBackEndAnimation(this.gameObject, "PlayEnd");
        }
        
        this.gameObject.SetActive(false);

    }

    void PlayStart()
    {
        this.gameObject.SetActive(true);

        // Each axis gets its own offset in [−m, +m]. For example, OffsetPos (0.5, 0, 0) places the
        // effect anywhere from 0.5 left to 0.5 right of m_InitPos.
        Vector3 offsetpos = new Vector3(Random.Range(-m_OffsetPos.x, m_OffsetPos.x), Random.Range(-m_OffsetPos.y, m_OffsetPos.y), Random.Range(-m_OffsetPos.z, m_OffsetPos.z));
        this.gameObject.transform.localPosition = m_InitPos + offsetpos;        
        
        if (m_NcEffectAniBehaviour != null)
        {
            m_NcEffectAniBehaviour.ResetAnimation();
        }
        m_AccTimes++;
    }

    public void Play(Vector3 OffsetPos, float DelyTime = 0.0f, int Times = 1)
    {
        m_OffsetPos = OffsetPos;
        m_DelayTime = DelyTime;
        m_AccTimes = 0;
        m_Times = Times;

        // A zero delay starts at once. Any other value waits a random time between 0 and DelyTime
        // before each play.
        if (DelyTime == 0.0f)
        {
            PlayStart();
        }
        else
        {
            PlayDelay();
        }
    }

    void PlayDelay()
    {
        float time = Random.Range(0.0f, m_DelayTime);

        Invoke("PlayStart", time);
    }

    public bool IsPlay()
    {
        return this.gameObject.activeSelf;
    }

    public void PlayEnd()
    {
        // With Times = 3, the first two ends schedule another play and the third end hides the
        // object, which also makes IsPlay return false.
        if (m_AccTimes >= m_Times)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            PlayDelay();
        }        
    }
}
