/*
 * Fills one row of the skill learn panel for a single effect: its description with the value
 * substituted, its current level, the coin and training-point cost of the next level, and, for
 * damage effects, a fist-type icon. Each label is optional and is skipped when unassigned. The buy
 * button advances the tutorial and hands m_index to the learn panel's LearnSkill.
 */
using UnityEngine;

public class CSUITrainingSuperSkillLearnItem : MonoBehaviour
{
    public UILabel m_LearnName;
    public UILabel m_NowLevel;
    public UILabel m_Cost;
    public UISprite m_AttributeIcon;
    public UIButton m_AddButton;
    public UILabel m_PointRequire;

    /// <summary>
    /// Passed unchanged to LearnSkill when the buy button is pressed. It is not set anywhere in
    /// this class.
    /// </summary>
    public int m_index;

    void Awake()
    {
        if (m_AttributeIcon != null)
            m_AttributeIcon.gameObject.SetActive(false);
    }

    public void SetData(CSDatabase.SkillInfo skillinfo, CSDatabase.SkillEffect attribute, string textColor = "[FFFFFF]")
    {
        // If either argument is null, the whole row is hidden rather than showing partial data.
        if (attribute == null || skillinfo == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);

        string showText = textColor + attribute.Description + "[-]";
        float val = attribute.m_value;
        // Damage values are multiplied by the hit count and HpLess values by 100. A damage value
        // of 12.5 with three hits therefore prints 37.50.
        if (CSDatabase.SkillAttributeType.Damage == attribute.m_AttributeType)
        {
            val *= attribute.m_DamageCount;
        }
        else if (CSDatabase.SkillAttributeType.HpLess == attribute.m_AttributeType)
            val *= 100;

        showText = showText.Replace("##", "[FF9600]" + val.ToString("0.00") + "[-]");
        if (m_LearnName != null)
        {
            m_LearnName.text = showText;
        }
        if (m_NowLevel != null)
        {
            // The displayed level includes AdditionSkillLv, but the cost lookup below uses Lv
            // alone.
            m_NowLevel.text = Localization.Get("LvText") + (attribute.Lv + attribute.AdditionSkillLv).ToString();
        }
        int cost = 0;
        int point = 0;
        CSDatabase.LevelUpSkillCost levelCost = CSDatabase.instance.GetSkillLevelCost(attribute.m_LevelUpModeCode, attribute.Lv);
        // A missing cost entry leaves both the cost and the points at 0.
        if (levelCost != null)
        {
            cost = levelCost.m_CoinRequire;
            point = levelCost.m_TrainPointRequire;
        }
        if (m_Cost != null)
        {
            m_Cost.text = cost.ToString();
        }
        if (m_PointRequire != null)
        {
            m_PointRequire.text = Localization.Get("Point") + ":" + point.ToString();
        }

        if (null != m_AttributeIcon)
        {
            if (CSDatabase.SkillAttributeType.Damage == attribute.m_AttributeType)
            {
                m_AttributeIcon.gameObject.SetActive(true);
                switch (skillinfo.m_fist)
                {
                    case CSDatabase.FISTTYPE.JAB:
                        m_AttributeIcon.spriteName = "UI_Value_Icon_01";
                        break;
                    case CSDatabase.FISTTYPE.HOOK:
                        m_AttributeIcon.spriteName = "UI_Value_Icon_02";
                        break;
                    case CSDatabase.FISTTYPE.UPPER:
                        m_AttributeIcon.spriteName = "UI_Value_Icon_03";
                        break;
                    default:
                        m_AttributeIcon.gameObject.SetActive(false);
                        break;
                }
                // The icon sits 30 units to the right of the description's printed end, on the
                // label's own line.
                m_AttributeIcon.transform.localPosition = m_LearnName.transform.localPosition + Vector3.right * (m_LearnName.printedSize.x + 30);
            }
            else
            {
                m_AttributeIcon.gameObject.SetActive(false);
            }
        }
    }

    public void OnBuyClick()
    {
        CSTutorialManager.Instance.Click();
        // The tutorial steps advance even when no learn panel exists to receive the request.
        CSTutorialManager.Instance.DoTutorial();
        if (CSUITrainingSuperSkillLearnPanel.instance != null)
        {
            CSUITrainingSuperSkillLearnPanel.instance.LearnSkill(m_index);
        }
    }
}
