/*
 * Drives one buff icon slot. Use shows a named sprite with a remaining-time fill; End hides it,
 * resets the fill to full and reinitializes the soft effect. SetUseTime updates the fill and
 * starts the soft effect once the value falls below 0.3.
 */
using UnityEngine;
using System;
[Serializable]
public class CSUIBuff {
    [SerializeField]  private UISprite m_Icon;
    [SerializeField]  private UISprite m_UseTime;
    [SerializeField]  private CSSoftEffect m_SoftEffect;

    public bool m_IsUse { get; private set; }

    public string m_UseIcon { get; private set; }

    public float m_UseTimer { get; private set; }

    public void init(int index)
    {
        CSSoftEffect m_SPSoftEffect = this.m_SoftEffect.GetComponent<CSSoftEffect>();
        this.End();
    }

    public void Use(string IconName, float IconTime)
    {
        this.m_IsUse = true;
        this.m_Icon.gameObject.SetActive(true);
        this.m_UseIcon = IconName;
        this.m_Icon.spriteName = this.m_UseIcon;
        this.SetUseTime(IconTime);
    }

    /// <summary>
    /// The fill is reset to 1, which lies outside the 0 to 0.3 range, so ending never starts the
    /// effect.
    /// </summary>
    public void End()
    {
        this.m_IsUse = false;
        this.m_Icon.gameObject.SetActive(false);
        this.m_UseIcon = string.Empty;
        this.m_Icon.spriteName = string.Empty;
        this.SetUseTime(1f);
        if (m_SoftEffect != null)
        {
            this.m_SoftEffect.SoftStop();
            this.m_SoftEffect.SoftInit();
        }
    }

    /// <summary>
    /// Treats UseTime as a fill fraction. The effect starts only strictly between 0 and 0.3: 0.25
    /// starts it, while 0 and 0.3 do not.
    /// </summary>
    public void SetUseTime(float UseTime)
    {
        this.m_UseTimer = UseTime;
        this.m_UseTime.fillAmount = UseTime;
        if (UseTime < 0.3f && UseTime > 0)
        {
            m_SoftEffect.SoftStart();
        }
    }
}
