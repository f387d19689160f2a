/*
 * Drives one skill row in the inventory. Init, Refresh and Select read
 * CSUIRoleAttribute.instance.NowSelectSkillIndex to know which slot is being edited: indices
 * inside the role's Nirvana_Use array are active skill slots, and any index at or past its length
 * means the passive skill. Refresh paints the locked or learned look and the equipped badge,
 * CanSelect blocks skills that are unlearned or above the role's level, and Select writes the
 * skill id into the edited slot and refreshes that slot in CSUICategory.
 */
using UnityEngine;
using System.Text;

public class CSUIInventoryItemSkill : CSUIInventoryItem
{
    public GameObject m_selected;
	public GameObject m_Lock;

    /// <summary>
    /// The same object as m_baseInfo, cast once in Init; every other method reads it, so Init must
    /// run first.
    /// </summary>
    private CSDatabase.SkillInfo m_skillInfo;
    public override bool Init(CSUICategory.CategoryType type, CSDatabase.BaseInfo info)
    {
        m_categoryType = type;
        m_baseInfo = info;
        m_skillInfo = info as CSDatabase.SkillInfo;

        m_level.color = Color.white;
        Refresh();
        int i = 0;
        if (CSUIRoleAttribute.instance != null)
        {
            i = CSUIRoleAttribute.instance.NowSelectSkillIndex;
        }

        // The row counts as selected only when this skill fills the edited slot and the equipped
        // badge set by Refresh is on; that state is returned.
        bool state = false;
        if (i < CSDataCenter.m_PKRoleInfo.Nirvana_Use.Length)
        {
            if (CSDataCenter.m_PKRoleInfo.Nirvana_Use[i].Equals(m_skillInfo.m_id))
            {
                state = true;   
            }
        }
        else
        {
            if (CSDataCenter.m_PKRoleInfo.PassiveSkill.Equals(m_skillInfo.m_id))
            {
                state = true;   
            }
        }
        
        if (state)
        {
            m_selected.SetActive(m_equiped.gameObject.activeSelf);
        }
        else
        {
            m_selected.SetActive(false);
        }
        return m_selected.gameObject.activeSelf;
    }

    public override void Refresh()
    {
        // A skilllv of 0 or below means not learned: black icon and white frame, with the lock
        // shown while m_PKHallRoad.LV is below m_BuySkillLimitLv. Learned skills get the blue
        // frame and no lock.
        if (m_skillInfo.skilllv<= 0)
        {
            if (CSDataCenter.m_PKHallRoad.LV < m_skillInfo.m_BuySkillLimitLv)
            {
				m_Lock.SetActive(true);
            }
            else
            {
				m_Lock.SetActive(false);
            }
            m_border.spriteName = "item_frame_witer";
            m_frame.spriteName = "BG_witer";
            m_icon.color = Color.black;
        }
        else
        {
			m_Lock.SetActive(false);
            m_border.spriteName = "item_frame_blue";
            m_frame.spriteName = "BG_blue";
            m_icon.color = Color.white;
        }
        m_icon.spriteName = m_skillInfo.m_icon;
        m_border.color = Color.white;

        int i = 0;
        if (CSUIRoleAttribute.instance != null)
        {
            i = CSUIRoleAttribute.instance.NowSelectSkillIndex;
        }

		m_background.color = Color.white;
        if ( RegionShowEquipedSkill())
        {
            m_equiped.gameObject.SetActive(true);
        }
		else
			m_equiped.gameObject.SetActive (false);

        // Skill rows show no name text.
        m_name.text = string.Empty;
    }
    /// <summary>
    /// A skill in Nirvana_Use[0] or [1] is badged whatever slot is being edited, so the array needs
    /// at least two entries; the passive skill is badged only while the passive slot is being
    /// edited.
    /// </summary>
    private bool RegionShowEquipedSkill()
    {
        bool state = false;
        if(CSDataCenter.m_PKRoleInfo.Nirvana_Use[0].Equals(m_skillInfo.m_id))
        {
            return true;
        }
        if(CSDataCenter.m_PKRoleInfo.Nirvana_Use[1].Equals(m_skillInfo.m_id))
        {
            return true;
        }
        int i = 0;
        if (CSUIRoleAttribute.instance != null)
        {
            i = CSUIRoleAttribute.instance.NowSelectSkillIndex;
        }
        if (i >= CSDataCenter.m_PKRoleInfo.Nirvana_Use.Length && CSDataCenter.m_PKRoleInfo.PassiveSkill.Equals(m_skillInfo.m_id))
        {
            return true;
        }
        return state;
    }


    /// <summary>
    /// Unlearned skills are refused silently. Learned skills above the role's level are refused
    /// with a message listing the level requirement and each attribute limit; limit types 1 to 6
    /// use the jab, hook, uppercut, spirit, vigor and defence texts, and other types add no line.
    /// </summary>
    public override bool CanSelect()
    {
        if (CheckDontEquiped())
        {
            if (m_skillInfo.skilllv == 0)
            {
                return false;
            }
            StringBuilder sb = new StringBuilder();
            string levelInfo = Localization.Get("Boxer LV Req:");
            string notic = Localization.Get("CanNotSelect");
            sb.Append(string.Format(CSMessage.s_Color + "{2}\t[FFFFFF]{1}{0}", m_skillInfo.m_equipedLevelLimit, levelInfo, notic));
            for (int i = 0, max = m_skillInfo.m_attributeLimit.Count; i < max; ++i)
            {
                CSDatabase.SkillEffect effect = (CSDatabase.SkillEffect)m_skillInfo.m_attributeLimit[i];
                switch (effect.m_type)
                {
                    case 1:
                        {
                            string need = Localization.Get("Need_Jab");
                            sb.Append(string.Format("\n{1}{0}", effect.m_value, need));
                        }
                        break;
                    case 2:
                        {
                            string need = Localization.Get("Need_Hook");
                            sb.Append(string.Format("\n{1}{0}", effect.m_value, need));
                        }
                        break;
                    case 3:
                        {
                            string need = Localization.Get("Need_UpperCut");
                            sb.Append(string.Format("\n{1}{0}", effect.m_value, need));
                        }
                        break;
                    case 4:
                        {
                            string need = Localization.Get("Need_Spirit");
                            sb.Append(string.Format("\n{1}{0}", effect.m_value, need));
                        }
                        break;
                    case 5:
                        {
                            string need = Localization.Get("Need_Vigor");
                            sb.Append(string.Format("\n{1}{0}", effect.m_value, need));
                        }
                        break;
                    case 6:
                        {
                            string need = Localization.Get("Need_Defence");
                            sb.Append(string.Format("\n{1}{0}", effect.m_value, need));
                        }
                        break;
                }
            }
            CSMessageDisplay.s_instance.OnMessageDisplay(sb.ToString(), 3f);
            return false;
        }


        return true;
    }

    /// <summary>
    /// Without CSUIRoleAttribute the index stays 0, the first active slot. If Nirvana_Use held two
    /// entries, index 2 would store the id in PassiveSkill instead.
    /// </summary>
    public override void Select()
    {
        int i = 0;
        if (CSUIRoleAttribute.instance != null)
        {
            i = CSUIRoleAttribute.instance.NowSelectSkillIndex;
        }

        if (i < CSDataCenter.m_PKRoleInfo.Nirvana_Use.Length)
        {
            CSDataCenter.m_PKRoleInfo.Nirvana_Use[i] = m_skillInfo.m_id;
        }
        else
        {
            CSDataCenter.m_PKRoleInfo.PassiveSkill = m_skillInfo.m_id;
        }
        // The category's slot widget is refreshed only when that index exists in m_skillSlots.
        if (CSUICategory.instance != null && i < CSUICategory.instance.m_skillSlots.Length)
        {
            CSUICategory.instance.m_skillSlots[i].Refresh();
        }

        // Selected rows use a yellow background; Unselect returns it to white and recomputes the
        // badge.
        m_background.color = Color.yellow;
		m_equiped.gameObject.SetActive(RegionShowEquipedSkill());
		m_selected.SetActive(true);
    }

    public override void Unselect()
    {
        m_background.color = Color.white;
        m_equiped.gameObject.SetActive(RegionShowEquipedSkill());
        m_selected.SetActive(false);
    }

    public void OnItemClick()
    {
        CSTutorialManager.Instance.Click(float.MaxValue);
        // The click is recorded every time, but the tutorial advances only during the TrainSkill
        // step.
        if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.TrainSkill)
        {
            CSTutorialManager.Instance.DoTutorial(null);
        }
        CSUIInventory.instance.ChangeEquipItem(this);
    }
    public void OnHintsClick()
    {
        CSUISkillInfoPanel.Show(m_baseInfo as CSDatabase.SkillInfo);
    }

    /// <summary>
    /// True when the skill cannot be equipped: not learned (level exactly 0) or m_equipedLevelLimit
    /// above the role's level.
    /// </summary>
    private bool CheckDontEquiped()
    {
        if (m_skillInfo.skilllv == 0)
        {
            return true;
        }

        if (m_skillInfo.m_equipedLevelLimit > CSDataCenter.m_PKRoleInfo.LV)
        {
            return true;
        }
        return false;
    }
}
