/*
 * Formats one comparison row as a before label, an arrow and an after label, and places the arrow
 * and the after label from the printed width of the before text. In total mode it shows a
 * localized total caption and no difference. Otherwise the property code selects a growth caption
 * and a category name, and the after text adds the difference.
 */
using UnityEngine;
using System;

public class CSMessageQualityUpItem : MonoBehaviour {

	public UILabel		m_BeforeText;
	public Transform	m_Arrow;
	/// <summary>
	/// These fields set the horizontal gaps: one between the before text and the arrow, the other
	/// between the arrow and the after text.
	/// </summary>
	private float		m_DeltaArrowBefore = 30;
	private float		m_DeltaArrowAfter = 30;
	public UILabel		m_AfterText;

	public void SetData(CSDatabase.PropertyCode type, int beforevalue, int aftervalue, bool istotal = false)
	{
		// The row is activated first because the default case or a caller may have hidden it
		// earlier.
		gameObject.SetActive(true);

		//是否为总计的显示
		if(istotal)
		{
			m_BeforeText.text = "[FFF2C3]" + Localization.Get("TotalStrengthen") + "[-]:[FFFFFF]" + beforevalue.ToString() + "[-]";
			// Layout example: a before label at x 0 that prints 120 wide puts the arrow at 150 and
			// the after label at 180.
			m_Arrow.localPosition = new Vector3(m_BeforeText.transform.localPosition.x + m_BeforeText.printedSize.x + m_DeltaArrowBefore, m_Arrow.localPosition.y);
			m_AfterText.transform.localPosition = new Vector3(m_Arrow.localPosition.x + m_DeltaArrowAfter, m_AfterText.transform.localPosition.y);
			m_AfterText.text = "[70FFA6]" + aftervalue.ToString() + "[-]";
			return;	
		}
		//计算数据内容
		int _DeltaValue = aftervalue - beforevalue;
		string _PropertyName = String.Empty;
		string _PropertyAppendName = String.Empty;
		switch(type)
		{
		case CSDatabase.PropertyCode.Jab: 
			_PropertyName = "AttackPower";
			_PropertyAppendName = "JabAttackPowerGrowth";
			break;
		case CSDatabase.PropertyCode.Hook: 
			_PropertyName = "AttackPower";
			_PropertyAppendName = "HookAttackPowerGrowth";
			break;
		case CSDatabase.PropertyCode.Upper: 
			_PropertyName = "AttackPower";	//Upper
			_PropertyAppendName = "UpperCutAttackPowerGrowth";
			break;
		case CSDatabase.PropertyCode.Spirit: 
			_PropertyName = "ThePower";		//Spirit
			_PropertyAppendName = "SpiritPowerGrowth";
			break;
		case CSDatabase.PropertyCode.Vigor:
			_PropertyName = "ThePower";		//Vigor
			_PropertyAppendName = "VigorPowerGrowth";
			break;
		case CSDatabase.PropertyCode.Defense_Jab: 
			_PropertyName = "AssistancePower";	//defenceJab
			_PropertyAppendName = "DefendJabPowerGrowth";
			break;
		case CSDatabase.PropertyCode.Defense_Hook: 
			_PropertyName = "AssistancePower";	//defenceHook
			_PropertyAppendName = "DefendHookPowerGrowth";
			break;
		case CSDatabase.PropertyCode.Defense_Upper: 
			_PropertyName = "AssistancePower";	//defenceUpper
			_PropertyAppendName = "DefendUpperCutPowerGrowth";
			break;
		default:
			// Codes not listed above hide the row.
			gameObject.SetActive(false);
			break;
		}
		m_BeforeText.text = "[FFF2C3]" + Localization.Get(_PropertyAppendName) + "[-]:[FFFFFF]" + beforevalue.ToString() + "[-]";
		m_Arrow.localPosition = new Vector3(m_BeforeText.transform.localPosition.x + m_BeforeText.printedSize.x + m_DeltaArrowBefore, m_Arrow.localPosition.y);
		m_AfterText.transform.localPosition = new Vector3(m_Arrow.localPosition.x + m_DeltaArrowAfter, m_AfterText.transform.localPosition.y);
		m_AfterText.text = "[70FFA6]" + aftervalue.ToString() + "[-]" +
			"[00FF12](" + Localization.Get(_PropertyName) + "+"
				+ _DeltaValue.ToString() + ")[-]";
	}
}
