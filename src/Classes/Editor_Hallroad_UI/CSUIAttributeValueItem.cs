/*
 * Shows one fighter attribute as a sprite plus a whole-number label, and sorts the three defense
 * attributes into Normal, Weak or Resistance. ShowIcon colors the label against a caller-supplied
 * standard value and picks a two-way defense sprite. ShowIconRange uses two global thresholds for
 * a three-way defense split. The static helpers fill an array of at least eight items in a fixed
 * slot order: Jab, Hook, Upper, Spirit, Vigor, Defense_Jab, Defense_Hook, Defense_Upper. The
 * stored property code and defend power are read later by IconPress to build a localized message
 * for the fight interface.
 */
using UnityEngine;

/// <summary>
/// 能力值管理
/// </summary>
public class CSUIAttributeValueItem : MonoBehaviour
{
    /// <summary>
    /// Every write to the sprite is null-checked. The sprite name depends on the property, and the
    /// sprite is hidden for any code the switches do not handle.
    /// </summary>
    public UISprite m_Icon;
    public UILabel m_PropertyValue;

    /// <summary>
    /// Only the three defense codes ever move this off Normal. Each Show call resets it to Normal
    /// first, so a reused item does not keep a stale state from an earlier property.
    /// </summary>
    public enum DEFEND_POWER { Normal, Weak, Resistance };
    protected DEFEND_POWER m_DefendPower = DEFEND_POWER.Normal;
    public DEFEND_POWER DefendPower
    {
        get { return m_DefendPower; }
    }

    /// <summary>
    /// Stays Jab until a Show call runs. IconPress reads it to choose the attack name placed in the
    /// message.
    /// </summary>
    protected CSDatabase.PropertyCode m_PropertyCode = CSDatabase.PropertyCode.Jab;

    public CSDatabase.PropertyCode PropertyCode
    {
        get { return m_PropertyCode; }
    }

    public void ShowIcon(CSDatabase.PropertyCode property, float value = 0f, float standardvalue = 0f, bool showsymbol = true)
    {
        m_PropertyCode = property;

        //创建时让防御标志，默认为正常
        m_DefendPower = DEFEND_POWER.Normal;

        if (m_Icon != null) m_Icon.gameObject.SetActive(true);

        if (m_PropertyValue != null)
        {
            //更新数值(根据条件决定是否更改颜色)
            if (showsymbol && value >= 0f)
            {
                m_PropertyValue.text = " + " + ((int)value);
            }
            else
            {
                m_PropertyValue.text = ((int)value).ToString();
            }

            // With the default standard of 0 this is a sign test. Equality counts as positive, so
            // value 5 against standard 5 is colored positive. With showsymbol false the label is
            // always white.
            if (showsymbol)
            {
                if (value >= standardvalue)
                {
                    m_PropertyValue.color = CSGlobalScript.s_AttributePositiveColor;
                }
                else
                {
                    m_PropertyValue.color = CSGlobalScript.s_AttributeNegativeColor;
                }
            }
            else
            {
                m_PropertyValue.color = Color.white;
            }
        }

        // The label is already updated at this point; the switch below only picks the sprite and,
        // for defense codes, the defend power.
        switch (property)
        {
            case CSDatabase.PropertyCode.Jab:   //拳
                if (m_Icon != null) m_Icon.spriteName = "UI_Value_Icon_01";
                break;
            case CSDatabase.PropertyCode.Hook:  //钩
                if (m_Icon != null) m_Icon.spriteName = "UI_Value_Icon_02";
                break;
            case CSDatabase.PropertyCode.Upper: //肘
                if (m_Icon != null) m_Icon.spriteName = "UI_Value_Icon_03";
                break;
            case CSDatabase.PropertyCode.Spirit://气 
                if (m_Icon != null) m_Icon.spriteName = "UI_Value_Icon_04";
                break;
            case CSDatabase.PropertyCode.Vigor: //体 
                if (m_Icon != null) m_Icon.spriteName = "UI_Value_Icon_05";
                break;
            case CSDatabase.PropertyCode.Defense_Jab:   //耐拳
                // Two-way split with equality on the Resistance side. For example, value 10
                // against standard 10 gives Resistance and D_001, and 9.9 gives Weak and A_001.
                if (value >= standardvalue)
                {
                    m_DefendPower = DEFEND_POWER.Resistance;
                    if (m_Icon != null) m_Icon.spriteName = "D_001";
                }
                else
                {
                    m_DefendPower = DEFEND_POWER.Weak;
                    if (m_Icon != null) m_Icon.spriteName = "A_001";
                }
                break;
            case CSDatabase.PropertyCode.Defense_Hook:  //耐钩
                if (value >= standardvalue)
                {
                    m_DefendPower = DEFEND_POWER.Resistance;
                    if (m_Icon != null) m_Icon.spriteName = "D_003";
                }
                else
                {
                    m_DefendPower = DEFEND_POWER.Weak;
                    if (m_Icon != null) m_Icon.spriteName = "A_003";
                }
                break;
            case CSDatabase.PropertyCode.Defense_Upper: //耐肘
                if (value >= standardvalue)
                {
                    m_DefendPower = DEFEND_POWER.Resistance;
                    if (m_Icon != null) m_Icon.spriteName = "D_002";
                }
                else
                {
                    m_DefendPower = DEFEND_POWER.Weak;
                    if (m_Icon != null) m_Icon.spriteName = "A_002";
                }
                break;
            // Hides the sprite while leaving the label text in place.
            default:
                if (m_Icon != null) m_Icon.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 显示属性加数弧
    /// </summary>
    public void ShowIconRange(CSDatabase.PropertyCode property, float value, bool showsymbol = true)
    {
        // Updates the same label text as ShowIcon but sets the color only for defense codes. Other
        // codes therefore keep whatever color the label already had.
        m_PropertyCode = property;

        //创建时让防御标志，默认为正常
        m_DefendPower = DEFEND_POWER.Normal;

        if (m_Icon != null) m_Icon.gameObject.SetActive(true);

        if (m_PropertyValue != null)
        {
            //更新数值(根据条件决定是否更改颜色)
            if (showsymbol && value >= 0f)
            {
                m_PropertyValue.text = " + " + ((int)value);
            }
            else
            {
                m_PropertyValue.text = ((int)value).ToString();
            }
        }

        switch (property)
        {
            case CSDatabase.PropertyCode.Jab:   //拳
                if (m_Icon != null) m_Icon.spriteName = "UI_Value_Icon_01";
                break;
            case CSDatabase.PropertyCode.Hook:  //钩
                if (m_Icon != null) m_Icon.spriteName = "UI_Value_Icon_02";
                break;
            case CSDatabase.PropertyCode.Upper: //肘
                if (m_Icon != null) m_Icon.spriteName = "UI_Value_Icon_03";
                break;
            case CSDatabase.PropertyCode.Spirit://气 
                if (m_Icon != null) m_Icon.spriteName = "UI_Value_Icon_04";
                break;
            case CSDatabase.PropertyCode.Vigor: //体 
                if (m_Icon != null) m_Icon.spriteName = "UI_Value_Icon_05";
                break;
            case CSDatabase.PropertyCode.Defense_Jab:   //耐拳
                // Three-way split: at or above the upper threshold is Resistance, strictly above
                // the lower one is Normal, and anything else is Weak. With thresholds of 120 and
                // 80, a value of 120 is Resistance, 100 is Normal, and 80 is Weak. Each band also
                // sets the label color and a D_, R_ or A_ sprite.
                if (value >= CSGlobalScript.s_PositiveAndNormalAttributeValue)
                {
                    m_DefendPower = DEFEND_POWER.Resistance;
                    if (m_PropertyValue != null) m_PropertyValue.color = CSGlobalScript.s_AttributePositiveColor;
                    if (m_Icon != null) m_Icon.spriteName = "D_001";
                }
                else if(value > CSGlobalScript.s_NormalAndWeakAttributeValue)
                {
                    m_DefendPower = DEFEND_POWER.Normal;
                    if (m_PropertyValue != null) m_PropertyValue.color = Color.white;
                    if (m_Icon != null) m_Icon.spriteName = "R_001";
                }
                else
                {
                    m_DefendPower = DEFEND_POWER.Weak;
                    if (m_PropertyValue != null) m_PropertyValue.color = CSGlobalScript.s_AttributeNegativeColor;
                    if (m_Icon != null) m_Icon.spriteName = "A_001";
                }
                break;
            case CSDatabase.PropertyCode.Defense_Hook:  //耐钩
                if (value >= CSGlobalScript.s_PositiveAndNormalAttributeValue)
                {
                    m_DefendPower = DEFEND_POWER.Resistance;
                    if (m_PropertyValue != null) m_PropertyValue.color = CSGlobalScript.s_AttributePositiveColor;
                    if (m_Icon != null) m_Icon.spriteName = "D_003";
                }
                else if(value > CSGlobalScript.s_NormalAndWeakAttributeValue)
                {
                    m_DefendPower = DEFEND_POWER.Normal;
                    if (m_PropertyValue != null) m_PropertyValue.color = Color.white;
                    if (m_Icon != null) m_Icon.spriteName = "R_003";
                }
                else
                {
                    m_DefendPower = DEFEND_POWER.Weak;
                    if (m_PropertyValue != null) m_PropertyValue.color = CSGlobalScript.s_AttributeNegativeColor;
                    if (m_Icon != null) m_Icon.spriteName = "A_003";
                }
                break;
            case CSDatabase.PropertyCode.Defense_Upper: //耐肘
                if (value >= CSGlobalScript.s_PositiveAndNormalAttributeValue)
                {
                    m_DefendPower = DEFEND_POWER.Resistance;
                    if (m_PropertyValue != null) m_PropertyValue.color = CSGlobalScript.s_AttributePositiveColor;
                    if (m_Icon != null) m_Icon.spriteName = "D_002";
                }
                else if(value > CSGlobalScript.s_NormalAndWeakAttributeValue)
                {
                    m_DefendPower = DEFEND_POWER.Normal;
                    if (m_PropertyValue != null) m_PropertyValue.color = Color.white;
                    if (m_Icon != null) m_Icon.spriteName = "R_002";
                }
                else
                {
                    m_DefendPower = DEFEND_POWER.Weak;
                    if (m_PropertyValue != null) m_PropertyValue.color = CSGlobalScript.s_AttributeNegativeColor;
                    if (m_Icon != null) m_Icon.spriteName = "A_002";
                }
                break;
            default:
                if (m_Icon != null) m_Icon.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Starts from an empty string for Normal, or a localized template for Weak or Resistance. It
    /// then substitutes "##" with the localized attack name, and the result is passed to the fight
    /// interface even when empty.
    /// </summary>
    public void IconPress()
    {
        string s = string.Empty;
        switch(m_DefendPower)
        {
            case DEFEND_POWER.Normal:
                break;
            case DEFEND_POWER.Weak:
                s = Localization.Get("AwareOf");
                break;
            case DEFEND_POWER.Resistance:
                s = Localization.Get("Resistance");
                break;

        }

        // Replace on an empty string returns it unchanged, so Normal still sends an empty message.
        // A template with a non-defense code keeps its "##" untouched.
        switch(m_PropertyCode)
        {
            case CSDatabase.PropertyCode.Defense_Jab:
                s = s.Replace("##", Localization.Get("Strengthen_Jab"));
                break;
            case CSDatabase.PropertyCode.Defense_Hook:
                s = s.Replace("##", Localization.Get("Strengthen_Hook"));
                break;
            case CSDatabase.PropertyCode.Defense_Upper:
                s = s.Replace("##", Localization.Get("Strengthen_UpperCut"));
                break;

        }

        CSInterfaceFighting.s_instance.IconMessage(s);
    }

    /// <summary>
    /// Needs an array of at least eight items in the slot order above and a non-null PropertyValue.
    /// The first five slots use standard 0 and no symbol, so their labels are white.
    /// </summary>
    public static void SetIconData(CSUIAttributeValueItem[] AttributeValueItem, CSPropertyValue PropertyValue)
    {
        AttributeValueItem[0].ShowIcon(CSDatabase.PropertyCode.Jab, PropertyValue.Jab, 0, false);
        AttributeValueItem[1].ShowIcon(CSDatabase.PropertyCode.Hook, PropertyValue.Hook, 0, false);
        AttributeValueItem[2].ShowIcon(CSDatabase.PropertyCode.Upper, PropertyValue.Upper, 0, false);
        AttributeValueItem[3].ShowIcon(CSDatabase.PropertyCode.Spirit, PropertyValue.Spirit, 0, false);
        AttributeValueItem[4].ShowIcon(CSDatabase.PropertyCode.Vigor, PropertyValue.Vigor, 0, false);
        // The defense slots are first shown against s_StandardAttributeValue. The ShowIconRange
        // calls below then replace their sprite, color and DefendPower, so the two global
        // thresholds decide what is finally shown.
        AttributeValueItem[5].ShowIcon(CSDatabase.PropertyCode.Defense_Jab, PropertyValue.Defense_Jab, CSGlobalScript.s_StandardAttributeValue, false);
        AttributeValueItem[6].ShowIcon(CSDatabase.PropertyCode.Defense_Hook, PropertyValue.Defense_Hook, CSGlobalScript.s_StandardAttributeValue, false);
        AttributeValueItem[7].ShowIcon(CSDatabase.PropertyCode.Defense_Upper, PropertyValue.Defense_Upper, CSGlobalScript.s_StandardAttributeValue, false);

        // Each call touches a different item, so the order of these three calls does not change
        // the result.
        AttributeValueItem[6].ShowIconRange(CSDatabase.PropertyCode.Defense_Hook, PropertyValue.Defense_Hook, false);
        AttributeValueItem[5].ShowIconRange(CSDatabase.PropertyCode.Defense_Jab, PropertyValue.Defense_Jab, false);
        AttributeValueItem[7].ShowIconRange(CSDatabase.PropertyCode.Defense_Upper, PropertyValue.Defense_Upper, false);

    }

    //更新符号和颜色( CSUIAttributeValueItem在Idle中createAll时会改成白色）
    public static void SetOneEquipIconData(CSUIAttributeValueItem[] AttributeValueItem, CSPropertyValue PropertyValue, Color NormalColor)
    {
        // Same eight-slot order as SetIconData. Every label is colored by sign, and the defense
        // slots get the neutral R_ sprites.
        AttributeValueItem[0].UpdateIconAndColor(CSDatabase.PropertyCode.Jab, PropertyValue.Jab, NormalColor);
        AttributeValueItem[1].UpdateIconAndColor(CSDatabase.PropertyCode.Hook, PropertyValue.Hook, NormalColor);
        AttributeValueItem[2].UpdateIconAndColor(CSDatabase.PropertyCode.Upper, PropertyValue.Upper, NormalColor);
        AttributeValueItem[3].UpdateIconAndColor(CSDatabase.PropertyCode.Spirit, PropertyValue.Spirit, NormalColor);
        AttributeValueItem[4].UpdateIconAndColor(CSDatabase.PropertyCode.Vigor, PropertyValue.Vigor, NormalColor);
        AttributeValueItem[5].UpdateIconAndColor(CSDatabase.PropertyCode.Defense_Jab, PropertyValue.Defense_Jab, NormalColor);
        AttributeValueItem[6].UpdateIconAndColor(CSDatabase.PropertyCode.Defense_Hook, PropertyValue.Defense_Hook, NormalColor);
        AttributeValueItem[7].UpdateIconAndColor(CSDatabase.PropertyCode.Defense_Upper, PropertyValue.Defense_Upper, NormalColor);
    }

    //更新符号和颜色
    private void UpdateIconAndColor(CSDatabase.PropertyCode property , float value, Color NormalColor)
    {
        //先创建
        ShowIcon(property, value, 0f, false);
        //判断颜色
        UpdateValueColor(value, NormalColor);
        //改变符号
        switch(property)
        {
            // ShowIcon above ran with standard 0, so DefendPower is already Resistance for values
            // of 0 or more and Weak below 0. This switch swaps only the sprite to the R_ one and
            // leaves that DefendPower for IconPress to read.
            case CSDatabase.PropertyCode.Defense_Jab:
                if (m_Icon != null) { m_Icon.spriteName = "R_001"; }
                break;
            case CSDatabase.PropertyCode.Defense_Hook:
                if (m_Icon != null) { m_Icon.spriteName = "R_003"; }
                break;
            case CSDatabase.PropertyCode.Defense_Upper:
                if (m_Icon != null) { m_Icon.spriteName = "R_002"; }
                break;
            // Non-defense codes keep the sprite ShowIcon chose, and unknown codes stay hidden.
            default:
                break;
        }
    }

    //根据value是否大于0设定颜色
    public void UpdateValueColor(float Value, Color NormalColor)
    {
        // Zero counts as non-negative and gets NormalColor. Unlike the Show methods, this does not
        // check m_PropertyValue for null, so it needs the label assigned.
        if (Value >= 0)
        {
            m_PropertyValue.color = NormalColor;
        }
        else
        {
            m_PropertyValue.color = CSGlobalScript.s_AttributeNegativeColor;
        }
    }
}
