/*
 * Shows an equipment star-up popup that lists each property that increases. OnMessageDisplay fills
 * the before and after item entries, computes both property sets, writes one row per increased
 * property into the next free content row and hides the rows left over. ClickOK runs the stored
 * callback and then closes the panel through its effect.
 */
using UnityEngine;
using System;

public class CSMessageStarUp : MonoBehaviour 
{
	static public CSMessageStarUp s_instance;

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
		
		m_ClickOK = clickOK;
		
		//初始化物品
		m_BeforeObject.Init(originalequip, false);
		m_BeforeObject.m_itemObject.SetFrame(originalequip.Quality, null); 
		m_BeforeObject.m_itemObject.ShowStar(originalequip.m_lv);
		m_AfterObject.Init(afterequip, false);
		
		//属性值
		CSPropertyValue _SpriteValue = CSDataCenter.CalculateEquipmentPropertyValue( originalequip, 0 );
		CSPropertyValue _SpriteValueAfter = CSDataCenter.GetEquipmentPropertyValue( afterequip.m_id, 0 );
		
		// Holds the index of the next free row. Properties are checked in a fixed order from Jab
		// to Defense_Upper, and unchanged or lower ones get no row. For example, Jab 10 to 12,
		// Hook 8 to 8 and Spirit 5 to 9 put Jab in row 0 and Spirit in row 1.
		int count = 0;
		
		// The first four checks run without a bounds test, so m_ContentItems must hold at least
		// four rows.
		if(_SpriteValue.Jab < _SpriteValueAfter.Jab)
		{
			m_ContentItems[count].SetData(CSDatabase.PropertyCode.Jab, (int)_SpriteValue.Jab, (int)_SpriteValueAfter.Jab);
			count++;
		}
		if(_SpriteValue.Hook < _SpriteValueAfter.Hook)
		{
			m_ContentItems[count].SetData(CSDatabase.PropertyCode.Hook, (int)_SpriteValue.Hook, (int)_SpriteValueAfter.Hook);
			count++;
		}
		if(_SpriteValue.Upper < _SpriteValueAfter.Upper)
		{
			m_ContentItems[count].SetData(CSDatabase.PropertyCode.Upper, (int)_SpriteValue.Upper, (int)_SpriteValueAfter.Upper);
			count++;
		}
		if(_SpriteValue.Spirit < _SpriteValueAfter.Spirit)
		{
			m_ContentItems[count].SetData(CSDatabase.PropertyCode.Spirit, (int)_SpriteValue.Spirit, (int)_SpriteValueAfter.Spirit);
			count++;
		}
		// This return happens only when every row is used, so no leftover rows need hiding.
		if(count >= m_ContentItems.Length)
		{
			return;
		}
				
		
		if(_SpriteValue.Vigor < _SpriteValueAfter.Vigor)
		{
			m_ContentItems[count].SetData(CSDatabase.PropertyCode.Vigor, (int)_SpriteValue.Vigor, (int)_SpriteValueAfter.Vigor);
			count++;
		}
		if(count >= m_ContentItems.Length)
		{
			return;
		}
				

		if(_SpriteValue.Defense_Jab < _SpriteValueAfter.Defense_Jab)
		{
			m_ContentItems[count].SetData(CSDatabase.PropertyCode.Defense_Jab, (int)_SpriteValue.Defense_Jab, (int)_SpriteValueAfter.Defense_Jab);
			count++;
		}
		if(count >= m_ContentItems.Length)
		{
			return;
		}
				

		if(_SpriteValue.Defense_Hook < _SpriteValueAfter.Defense_Hook)
		{
			m_ContentItems[count].SetData(CSDatabase.PropertyCode.Defense_Hook, (int)_SpriteValue.Defense_Hook, (int)_SpriteValueAfter.Defense_Hook);
			count++;
		}
		if(count >= m_ContentItems.Length)
		{
			return;
		}
				

		if(_SpriteValue.Defense_Upper < _SpriteValueAfter.Defense_Upper)
		{
			m_ContentItems[count].SetData(CSDatabase.PropertyCode.Defense_Upper, (int)_SpriteValue.Defense_Upper, (int)_SpriteValueAfter.Defense_Upper);
			count++;
		}
		// Rows not filled this time are hidden; SetData reactivates any row that is used later.
		if(count < m_ContentItems.Length)
		{
			for(int i = count; i < m_ContentItems.Length; i++)
			{
				m_ContentItems[i].gameObject.SetActive(false);	
			}
		}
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
