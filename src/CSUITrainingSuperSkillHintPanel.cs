/*
 * Fills a skill hint panel with the skill's name, its required hall-road level, a lock marker and
 * one label per level-up effect. Awake reads the first attribute label's x position before
 * anything moves it, then hides the panel, so Init relies on Awake having run. Init clears every
 * label, then writes each effect that resolves through CSDatabase into the next free label. Labels
 * are laid out in pairs: even slots keep their place, and odd slots are pushed to the right of the
 * label before them. A damage effect also shows a fist-specific icon beside its line.
 */
using UnityEngine;

public class CSUITrainingSuperSkillHintPanel : MonoBehaviour
{
    [SerializeField] UILabel m_skillTitle;
    [SerializeField] UILabel m_skilllimitDescription;
    [SerializeField] GameObject m_SkillLockIcon;
    [SerializeField] UILabel[] m_Attributes;
    [SerializeField] UISprite m_DamageAttributeIcon;
    /// <summary>
    /// Left x of the column that odd-slot labels are offset from. Awake replaces the initial value
    /// with the first label's x.
    /// </summary>
    private float m_OddTextPositionX = -200f;
    void Awake()
    {
        m_OddTextPositionX = m_Attributes[0].transform.localPosition.x;
        gameObject.SetActive(false);
    }

    public void Init(CSDatabase.SkillInfo skillinfo)
    {
        // Resetting happens first so that a panel reused for another skill shows no stale icon or
        // text. The null case returns with everything blank.
        m_DamageAttributeIcon.gameObject.SetActive(false);
        for (int i = 0; i < m_Attributes.Length; ++i)
        {
            m_Attributes[i].text = string.Empty;
        }

        if (skillinfo == null)
        {
            m_skillTitle.text = string.Empty;
            m_skilllimitDescription.text = string.Empty;
            m_SkillLockIcon.SetActive(false);
            return;
        }

        m_skillTitle.text = skillinfo.m_name;
        m_skilllimitDescription.text = "[FFE925]" + Localization.Get("Setting_HallRoadLv") + "[-]" + skillinfo.m_BuySkillLimitLv.ToString();
        // The lock shows only for a skill not yet owned (level 0 or below) whose purchase level is
        // above the player's hall-road level.
        if (skillinfo.m_lv <= 0)
        {
            if (CSDataCenter.m_PKHallRoad.LV < skillinfo.m_BuySkillLimitLv)
                m_SkillLockIcon.SetActive(true);
            else
                m_SkillLockIcon.SetActive(false);
        }
        else
            m_SkillLockIcon.SetActive(false);



        int index = 0;
        string showString = string.Empty;
        CSDatabase.SkillEffect attribute = null;
        bool AddDamageIcon = false;
        // index counts only effects that resolved, so skipped effects leave no empty slot. Effect
        // i lands in label index, not in label i.
        for (int i = 0; i < skillinfo.m_CanLevelUpSkillEffects.Count; ++i)
        {
            attribute = CSDatabase.instance.GetCanLevelUpAttribute(skillinfo.m_id, skillinfo.m_CanLevelUpSkillEffects[i]);
            if (attribute != null)
            {
                showString = attribute.Description;
                float val = attribute.m_value;
                // HpLess values are scaled by 100 before formatting, so 0.25 becomes 25.00 in
                // place of ##.
                if (CSDatabase.SkillAttributeType.HpLess == attribute.m_AttributeType)
                    val *= 100;
                showString = showString.Replace("##", "[6DFF6D]" + val.ToString("0.00") + "[-]");
                m_Attributes[index].text = showString;

                if (CSDatabase.SkillAttributeType.Damage == attribute.m_AttributeType)
                {
                    m_DamageAttributeIcon.gameObject.SetActive(true);
                    switch (skillinfo.m_fist)
                    {
                        case CSDatabase.FISTTYPE.JAB:
                            AddDamageIcon = true;
                            m_DamageAttributeIcon.spriteName = "UI_Value_Icon_01";
                            break;
                        case CSDatabase.FISTTYPE.HOOK:
                            AddDamageIcon = true;
                            m_DamageAttributeIcon.spriteName = "UI_Value_Icon_02";
                            break;
                        case CSDatabase.FISTTYPE.UPPER:
                            AddDamageIcon = true;
                            m_DamageAttributeIcon.spriteName = "UI_Value_Icon_03";
                            break;
                        default:
                            m_DamageAttributeIcon.gameObject.SetActive(false);
                            break;
                    }

                    m_DamageAttributeIcon.transform.parent = m_Attributes[index].transform.parent;
                    m_DamageAttributeIcon.transform.localScale = Vector3.one;
                    m_DamageAttributeIcon.transform.localPosition = m_Attributes[index].transform.localPosition + Vector3.right * (m_Attributes[index].printedSize.x + 30);
                }

                // Odd slots sit to the right of their even partner, at x = 30 + the column x + the
                // partner's printed width, plus 45 when a damage icon was set since the last odd
                // slot. With a column x of -200 and a partner 150 wide, this gives -20, or 25 with
                // the icon. The flag is cleared here, so it affects only one pair.
                if (index % 2 == 1)
                {
                    float addnumer = 30;
                    if (AddDamageIcon)
                        addnumer += 45;
                    m_Attributes[index].transform.localPosition = new Vector3(addnumer + m_OddTextPositionX + m_Attributes[index - 1].printedSize.x, m_Attributes[index].transform.localPosition.y);
                    AddDamageIcon = false;
                }
                index++;
            }
        }

        for (int i = index; i < m_Attributes.Length; ++i)
        {
            m_Attributes[i].text = string.Empty;
        }
    }
}
