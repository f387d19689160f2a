/*
 * Steps an integer up or down while a plus or minus control is held, keeps it inside [m_MinValue,
 * m_MaxValue] and shows it on a label. AddOver and SubOver start a repeat, and AddOut and SubOut
 * stop it. FixedUpdate applies one step of m_AddValue each time m_AccTime runs down. Every change
 * passes through UpdateValue, which updates the label and calls the callback given to Init.
 */
using UnityEngine;


/// <summary>
/// 數值加減
/// </summary>
public class CSValueControl : MonoBehaviour {
    

    [SerializeField]
    int m_MaxValue = 100;
    [SerializeField]
    int m_AddValue = 5;
    [SerializeField]
    int m_MinValue = 0;
    [SerializeField]
    float m_UpdateTime = 0.1f;

    [SerializeField]
    UILabel m_ValueText;


    bool m_IsAdd = false;
    bool m_IsSub = false;

    int m_NowValue = 0;
    float m_AccTime = 0;

    System.Action<int> m_ChangeCallback;

    public void Init(int InitValue, System.Action<int> ChangeCallback)
    {
        // Init neither clamps the value nor fires the callback.
        m_NowValue = InitValue;
        m_ValueText.text = m_NowValue.ToString();
        m_ChangeCallback = ChangeCallback;
    }

    public void ClickMax()
    {
        UpdateValue(m_MaxValue);
    }

    private void FixedUpdate()
    {
        int nowvalue = m_NowValue;
        if(!m_IsAdd && !m_IsSub)
        {
            return;
        }

        if(m_IsAdd)
        {
            // In FixedUpdate, Time.deltaTime is the fixed step. With m_UpdateTime 0.1 and a 0.02
            // step, the value moves about every 5 ticks, which is 10 steps × 5 = 50 per second.
            m_AccTime -= Time.deltaTime;

            if(m_AccTime <= 0)
            {
                m_AccTime = m_UpdateTime;

                nowvalue += m_AddValue;
            }
        }

        if(m_IsSub)
        {
            m_AccTime -= Time.deltaTime;

            if(m_AccTime <= 0)
            {
                m_AccTime = m_UpdateTime;
                nowvalue -= m_AddValue;
            }
        }

        UpdateValue(nowvalue);
    }


    void UpdateValue(int Value)
    {
        if(Value > m_MaxValue)
        {
            Value = m_MaxValue;
        }

        if(Value < m_MinValue)
        {
            Value = m_MinValue;
        }

        // A value that clamps back to the current one, such as holding plus at 100, changes
        // nothing and fires no callback.
        if(Value != m_NowValue)
        {
            m_NowValue = Value;
            m_ValueText.text = m_NowValue.ToString();

            if (m_ChangeCallback != null)
                m_ChangeCallback(m_NowValue);
        }        
    }

    public void AddOver()
    {
        m_IsAdd = true;
        m_IsSub = false;
        // Starting the countdown at a full interval delays the first step by m_UpdateTime rather
        // than stepping at once.
        m_AccTime = m_UpdateTime;
    }

    public void AddOut()
    {
        m_IsAdd = false;
    }

    public void SubOver()
    {
        m_IsSub= true;
        m_IsAdd = false;
        m_AccTime = m_UpdateTime;
    }

    public void SubOut()
    {
        m_IsSub= false;
    }
}
