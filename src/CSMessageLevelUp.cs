/*
 * Shows a level-up popup that compares old and new values and runs a callback from the caller when
 * it is closed. OnMessageDisplay fills the labels, stores the callback and opens the panel with an
 * effect. ClickOK invokes that callback and then plays the closing effect, whose completion calls
 * ClickOK_Finish to deactivate the panel.
 */
using UnityEngine;
using System;

public class CSMessageLevelUp : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so only the most recently awakened instance is reachable.
	/// </summary>
	static public CSMessageLevelUp s_instance;

	public UIPanel		m_Panel;
    public UILabel      m_HallRoad_From;
    public UILabel      m_HallRoad_To;
	public UILabel      m_AP_From;
	public UILabel      m_AP_To;
	public UILabel      m_AP_Max_From;
	public UILabel      m_AP_Max_To;
	public UILabel      m_Role_From;
	public UILabel      m_Role_To;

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

    public void OnMessageDisplay( int AP, int From, int To, System.Action clickOK)
    {
        m_Panel.gameObject.SetActive(true);
        CSUIsManager.s_SetChildList(gameObject, true);
		CSUIsManager.s_PanelEffect(m_Panel, true);
        m_ClickOK = clickOK;
		m_HallRoad_From.text = From.ToString();
		m_HallRoad_To.text = To.ToString();

		m_AP_From.text = AP.ToString();
		// The new AP is read from the live data center value rather than from a parameter, so that
		// value must already be updated when this is called.
		m_AP_To.text = CSDataCenter.m_PKHallRoad.AP.ToString();
				
		m_AP_Max_From.text = CSDatabase.instance.GetMaxAP( From ).ToString();
		m_AP_Max_To.text = CSDatabase.instance.GetMaxAP( To ).ToString();
		m_Role_From.text = From.ToString();
		m_Role_To.text = To.ToString();
		CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.HallRoadLevelUp, 0, CSRoleInteractiveLoc.Null);
		if(CSTalkingData.s_instance != null)
		{
			CSTalkingData.s_instance.SetLevel(CSDataCenter.m_PKHallRoad.LV);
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
