/*
 * Shows an equipment quality-up popup with before and after items and a single total row.
 * OnMessageDisplay fills both item entries, sums eight property values for each version and passes
 * the two sums to the first content row in total mode. ClickOK runs the stored callback and then
 * closes the panel through its effect.
 */
using UnityEngine;
using System;

public class CSMessageQualityUp : MonoBehaviour 
{
	static public CSMessageQualityUp s_instance;

	public UIPanel		m_Panel;
	public CSUIItemListEntry  m_BeforeObject;
	public CSUIItemListEntry	m_AfterObject;
	public CSMessageQualityUpItem[] m_ContentItems;
	
	private System.Action	m_ClickOK;
	
	void Awake()
    {
    	s_instance = this;	
    }

	// Use this for initialization
	void Start () 
	{
        gameObject.SetActive(false);
    }

    public void OnMessageDisplay(CSDatabase.InventoryInfo originalequip, CSDatabase.InventoryInfo afterequip, System.Action clickOK = null)
    {
        m_Panel.gameObject.SetActive(true);
        CSUIsManager.s_SetChildList(gameObject, true);
		CSUIsManager.s_PanelEffect(m_Panel, true);
		
		//初始化物品
		m_BeforeObject.Init(originalequip, false);
		m_BeforeObject.m_itemObject.SetFrame(originalequip.Quality, originalequip); 
		m_BeforeObject.m_itemObject.ShowStar(originalequip.m_lv);
		m_AfterObject.Init(afterequip, false);
		
		m_ClickOK = clickOK;
		
		//数据计算
		//最大属性
		CSPropertyValue _BeforeValue = CSDataCenter.CalculateEquipmentPropertyValue( originalequip, 0 );
		// The before total is computed from the owned item and the after total only from the
		// target item ID. Each sums all eight attack, power and defense properties.
		float _SumBefore = _BeforeValue.Jab + _BeforeValue.Hook + _BeforeValue.Upper + 
			_BeforeValue.Spirit + _BeforeValue.Vigor + 
			_BeforeValue.Defense_Jab + _BeforeValue.Defense_Hook + _BeforeValue.Defense_Upper;

		CSPropertyValue _AfterValue = CSDataCenter.GetEquipmentPropertyValue( afterequip.m_id, 0 );
		float _SumAfter = _AfterValue.Jab + _AfterValue.Hook + _AfterValue.Upper + 
			_AfterValue.Spirit + _AfterValue.Vigor + 
			_AfterValue.Defense_Jab + _AfterValue.Defense_Hook + _AfterValue.Defense_Upper;

		// The cast truncates, so a sum of 57.9 shows as 57. The property code has no effect here
		// because total mode uses its own caption.
		m_ContentItems[0].SetData(CSDatabase.PropertyCode.BloodAddition, (int)_SumBefore, (int)_SumAfter, true);
	}

	public void ClickOK()
	{
		if( m_ClickOK != null )
		{
			m_ClickOK();
		}
		CSUIsManager.s_PanelEffect(m_Panel, false, ClickOK_Finish);
	}

	public void ClickOK_Finish()
	{
        m_Panel.gameObject.SetActive(false);
        CSUIsManager.s_SetChildList(gameObject, false);
	}
}
