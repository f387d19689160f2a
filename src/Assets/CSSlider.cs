/*
 * Draws a bar by shifting a clipping panel's offset by its width times the unfilled fraction, and
 * moves the shown value toward a target at a fixed rate. SetValue sets the target and can jump
 * straight to it. Otherwise FixedUpdate steps the value, refreshes the clip, toggles a full-bar
 * effect at exactly 1 and plays an alpha effect on each decreasing step.
 */
using UnityEngine;

public class CSSlider : MonoBehaviour
{
    public UIPanel m_Panel;
    public float m_Speed = 1;
    public bool m_IsRight = true;
    public GameObject m_FullEffect;
    public CSPlayEffect m_AlphaEffect;   

    private float m_NowValue;
    private float m_TargetValue;

    void Awake()
    {
        if (m_FullEffect != null)
        {
            m_FullEffect.SetActive(false);
        }
        
        // Matches what UpdateValue produces for a value of 0 when m_IsRight is true.
        m_Panel.clipOffset = new Vector2(-m_Panel.width, 0f);
    }

    void UpdateValue()
    {
        if(m_NowValue > 1.0f)
        {
            m_NowValue = 1.0f;
        }
        // Example: a width of 200 and a value of 0.25 give 150, so the offset is -150 when
        // m_IsRight is true and 150 otherwise. Values below 0 are not clamped.
        float tempValue = (m_Panel.width * (1f - m_NowValue));
        if (!m_IsRight)
        {
            m_Panel.clipOffset = new Vector2(tempValue, 0);
        }
        else
        {
            m_Panel.clipOffset = new Vector2(-tempValue, 0);
        }

        if (m_FullEffect != null)
        {
            if (m_NowValue == 1f)
            {
                if (!m_FullEffect.activeSelf)
                {
                    m_FullEffect.SetActive(true);
                }
            }
            else
            {
                if (m_FullEffect.activeSelf)
                {
                    m_FullEffect.SetActive(false);
                }
            }
        }
    }

    public void SetValue(float Value ,bool IsDirect)
    {
        m_TargetValue = Value;
        if (IsDirect)
        {
            m_NowValue = m_TargetValue;
            UpdateValue();
        }
    }

    void FixedUpdate()
    {
        if (m_NowValue != m_TargetValue)
        {
            if (m_TargetValue > m_NowValue)
            {
                // Time.deltaTime inside FixedUpdate is the fixed step, so m_Speed is in value
                // units per second; any overshoot is clamped to the target.
                m_NowValue += m_Speed * Time.deltaTime;
                if (m_NowValue > m_TargetValue)
                {
                    m_NowValue = m_TargetValue;
                }
            }
            else
            {
                m_NowValue -= m_Speed * Time.deltaTime;
                if (m_NowValue < m_TargetValue)
                {
                    m_NowValue = m_TargetValue;
                }

                //扣血
                if (m_AlphaEffect != null)
                {
                    // Plays on every step of a decrease, not once per change.
                    m_AlphaEffect.Play();
                }
            }
            
            UpdateValue();
        }
    }
}
