/*
 * Shows one prompt icon for a property, an equipment item, a role or a skill, and decides what a
 * press on it does. Each Show method sets the sprite and its size, shows or hides the background,
 * and records whether a press should raise a text message or go to the attribute item. Until a
 * Show method runs, m_UseMessage stays false and a press goes to m_UIAttributeValueItem.
 */
using UnityEngine;

public class CSWeakPromptIcon : MonoBehaviour {

    public CSUIAttributeValueItem m_UIAttributeValueItem;
    public UISprite m_Icon;
    public UISprite m_Background;

    /// <summary>
    /// Localized "AwareOf" text with each "##" replaced by the item name. It is read only while
    /// m_UseMessage is true.
    /// </summary>
    string m_Message;
    bool m_UseMessage = false;

    public void ShowProp(CSDatabase.PropertyCode property, float value)
    {
        m_UIAttributeValueItem.ShowIconRange(property, value, false);
        // The 64 × 64 size is set after ShowIconRange, so it overrides whatever size that call
        // left on the sprite.
        m_Icon.width = 64;
        m_Icon.height = 64;
        m_Background.gameObject.SetActive(false);

        // Property icons keep no message, so a press falls through to the attribute item's own
        // handler.
        m_UseMessage = false;
    }

    public void ShowEquip(string spriteName, string itemName)
    {
        // Equipment goes through SetSpriteIconAuto, while role and skill icons set their atlas
        // directly from CSInterfaceFighting.
        CSCommonFunctionScript.SetSpriteIconAuto(m_Icon, spriteName);
        m_Icon.width = 64;
        m_Icon.height = 64;

        m_Message = Localization.Get("AwareOf");
        m_Message = m_Message.Replace("##", itemName);
        m_Background.gameObject.SetActive(true);

        m_UseMessage = true;
    }

    public void ShowRole(string spriteName, string itemName)
    {
        m_Icon.atlas = CSInterfaceFighting.s_instance.AtlasRole;
        m_Icon.spriteName = spriteName;
        m_Icon.width = 64;
        m_Icon.height = 64;

        m_Message = Localization.Get("AwareOf");
        m_Message = m_Message.Replace("##", itemName);
        m_Background.gameObject.SetActive(false);

        m_UseMessage = true;
    }

    public void ShowSkill(string spriteName, string itemName)
    {        
        m_Icon.atlas = CSInterfaceFighting.s_instance.AtlasSkill;
        m_Icon.spriteName = spriteName;
        // Skill icons are drawn at 60 × 60; the other three kinds use 64 × 64.
        m_Icon.width = 60;
        m_Icon.height = 60;

        m_Message = Localization.Get("AwareOf");
        m_Message = m_Message.Replace("##", itemName);
        m_Background.gameObject.SetActive(true);

        m_UseMessage = true;
    }

    public void IconPress()
    {
        if(m_UseMessage)
        {
            CSInterfaceFighting.s_instance.IconMessage(m_Message);
        }
        else
        {
            m_UIAttributeValueItem.IconPress();
        }
    }
}
