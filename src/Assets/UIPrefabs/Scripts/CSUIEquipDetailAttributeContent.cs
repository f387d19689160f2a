/*
 * Shows one attribute as an icon and an optional value label. The value is printed as a truncated
 * integer, with a " + " prefix when showsymbol is set and value is not negative, and colored
 * positive when value is at least standardvalue, otherwise negative.
 */
using UnityEngine;

public class CSUIEquipDetailAttributeContent : MonoBehaviour
{
    public UISprite m_Icon;
    public UILabel m_PropertyValue;
    public UILabel m_PropertyName;
	/// <summary>
	/// Example: value 12.7 with standard 10 gives " + 12" in the positive color; value -3 gives
	/// "-3" in the negative color. m_PropertyName is not touched here.
	/// </summary>
	public void ShowIcon(CSDatabase.PropertyCode property, float value = 0f, float standardvalue = 0f, bool showsymbol = true)
	{
		m_Icon.gameObject.SetActive(true);
		if(m_PropertyValue != null)
		{
			if(showsymbol && value >= 0)
			{
				m_PropertyValue.text = " + " + ((int)value).ToString();
			}
			else
			{
				m_PropertyValue.text = ((int)value).ToString();
			}
			if(value >= standardvalue)
			{
				m_PropertyValue.color = CSGlobalScript.s_AttributePositiveColor;
			}
			else
			{
				m_PropertyValue.color = CSGlobalScript.s_AttributeNegativeColor;
			}
		}
		switch(property)
		{
		case CSDatabase.PropertyCode.Jab:		
			m_Icon.spriteName = "UI_Value_Icon_01";
			break;
		case CSDatabase.PropertyCode.Hook:	
			m_Icon.spriteName = "UI_Value_Icon_02";
			break;
		case CSDatabase.PropertyCode.Upper:		
			m_Icon.spriteName = "UI_Value_Icon_03";
			break;
		case CSDatabase.PropertyCode.Spirit:		
			m_Icon.spriteName = "UI_Value_Icon_04";
			break;
		case CSDatabase.PropertyCode.Vigor:		
			m_Icon.spriteName = "UI_Value_Icon_05";
			break;
		case CSDatabase.PropertyCode.Defense_Jab:		
			// Defense stats switch between the "D_" and "A_" sprite sets using the same comparison
			// that picks the value color.
			if(value >= standardvalue)
			{
				m_Icon.spriteName = "D_001";
			}
			else
			{
				m_Icon.spriteName = "A_001";
			}
			break;
		case CSDatabase.PropertyCode.Defense_Hook:		
			if(value >= standardvalue)
			{
				m_Icon.spriteName = "D_003";
			}
			else
			{
				m_Icon.spriteName = "A_003";
			}
			break;
		case CSDatabase.PropertyCode.Defense_Upper:		
			if(value >= standardvalue)
			{
				m_Icon.spriteName = "D_002";
			}
			else
			{
				m_Icon.spriteName = "A_002";
			}
			break;
		default:
			// Any property without a case hides the icon; the value label stays as set above.
			m_Icon.gameObject.SetActive(false);
			break;
		}
	}

}
