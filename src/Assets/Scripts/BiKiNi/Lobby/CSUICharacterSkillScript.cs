/*
 * Shows a skill icon and, while it is pressed, either the locked-skill message or a skill info
 * window.
 */
using UnityEngine;

public class CSUICharacterSkillScript : MonoBehaviour
{
    protected string m_SkillId = string.Empty;
    public string SkillId
    {
        set
        {
            // Empty ids and ids not found in the database hide the icon; only a found skill
            // activates the object and sets the sprite.
            m_SkillId = value;
            if (string.IsNullOrEmpty(m_SkillId))
            {
                m_SkillInfo = null;
                m_SkillIcon.gameObject.SetActive(false);
            }
            else
            {
                m_SkillInfo = CSDatabase.instance.GetSkillInfoById(m_SkillId);
                if (m_SkillInfo == null)
                {
                    m_SkillIcon.gameObject.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(true);
                    m_SkillIcon.gameObject.SetActive(true);
                    m_SkillIcon.spriteName = m_SkillInfo.m_icon;
                }
            }
        }
    }

    public UISprite m_SkillIcon;
    public GameObject m_LockIcon;
    private CSDatabase.SkillInfo m_SkillInfo;

    void OnDestroy()
    {
        m_SkillInfo = null;
        if (!CSGameApplication.isQuitting)
        {
            CSMessageSkillInfo.s_instance.OnMessageHide();
            CSMessageDisplay.s_instance.OnMessageHide();
        }
    }

    void OnPress(bool isPress)
    {
        // The lock icon takes priority: while it is active, the locked message is shown with 3f
        // even if a skill is assigned.
        if (m_LockIcon != null && m_LockIcon.activeSelf)
        {
            if (isPress)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(CSDatabase.instance.GetLockSkillInfo(), 3f);
            }
            else
            {
                CSMessageDisplay.s_instance.OnMessageHide();
            }
        }
        else if (m_SkillInfo != null)
        {
            if (isPress)
            {
                int lv = m_SkillInfo.skilllv;
                // The level is forced to 1 only while the window 130 units below is built, then
                // restored, e.g. a level 4 skill is shown as level 1 and is back at 4 afterwards.
                m_SkillInfo.skilllv = 1;
                CSMessageSkillInfo.s_instance.OnMessageDisplay(m_SkillInfo, transform.localPosition + Vector3.down * 130f, false);
                m_SkillInfo.skilllv = lv;
            }
            else
            {
                CSMessageSkillInfo.s_instance.OnMessageHide();
            }
        }
    }
}
