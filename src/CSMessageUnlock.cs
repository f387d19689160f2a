/*
 * Shows unlock notices one at a time. CheckUnlcokShowMessage looks up the entry for a type, stores
 * the callback and, when the entry has a notice, sets the button label and calls ShowMessage.
 * ShowMessage queues the entry while another notice is open, which the static IsUse flag tracks.
 * CloseMessage hides the notice and its icon, then shows the next queued entry or, once the queue
 * is empty, runs the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CSMessageUnlock : MonoBehaviour 
{
	static public CSMessageUnlock s_instance;

	[SerializeField]
	private UIPanel m_Panel;
	
	[SerializeField]
	private UILabel m_Description;

	[SerializeField]
	private UISprite[] m_Icon;

 	[SerializeField]
 	private UILabel m_ButtonEnterMsg;

	private List<CSDatabase.CSTutorialAndLock> m_ShowMessage = new List<CSDatabase.CSTutorialAndLock>();
	
	private static bool IsUse = false;

	/// <summary>
	/// The atlas index of the icon on screen, so CloseMessage hides the same sprite.
	/// </summary>
	private int m_Index = 0;
	
	private Action m_Callback;

	void Awake()
    {
    	s_instance = this;	
    	IsUse = false;
    }
	// Use this for initialization
	void Start () 
	{
		gameObject.SetActive(false);
		for (int i = 0; i < m_Icon.Length; i++)
		{
			m_Icon [i].gameObject.SetActive (false);
		}
	}
	
	public void CheckUnlcokShowMessage(string type, Action Callback)
	{
	}
    
	public void CheckUnlcokShowMessage(string type,bool NowGo, Action Callback)
	{
		CSDatabase.CSTutorialAndLock _tutorialAndLocked = CSDatabase.instance.m_TutorialAndLocData[type];
		// Each call replaces the stored callback, even when its notice is only queued, so only the
		// latest callback runs.
		m_Callback = Callback;
		if(_tutorialAndLocked == null)
		{
			Debug.Log("查無解鎖資料");
			return;
		}

		if(_tutorialAndLocked.m_HasNotice)
		{
			gameObject.SetActive(true);
			CSUIsManager.s_SetChildList(gameObject, true);
			// The label is set even when the notice is queued, so it changes under the notice
			// already on screen.
			if(NowGo)
			{
				m_ButtonEnterMsg.text = Localization.Get("NowGo");
			}
			else
			{
				m_ButtonEnterMsg.text = Localization.Get("OK");
			}
			ShowMessage(_tutorialAndLocked);
		}
	}
	
	private void ShowMessage(CSDatabase.CSTutorialAndLock m_Info)
	{
		if(IsUse)
		{
			m_ShowMessage.Add(m_Info);
			return;
		}

		CSUIsManager.s_PanelEffect(m_Panel, true);

		IsUse = true;
		gameObject.SetActive(true);
		m_Description.text = "[FFC800]" + Localization.Get(m_Info.m_LanguageKey) + "[-][FFFFFF]"+
			Localization.Get("Unlock") + "!![-]";
		
		//儲存圖層和名稱
		if (m_Info.m_SpriteName != string.Empty) 
		{	
			m_Index = m_Info.m_AtlasIndex;

			m_Icon [m_Index].gameObject.SetActive (true);

			if (m_Info.m_SpriteName != "NULL") 
			{
				m_Icon [m_Index].spriteName = m_Info.m_SpriteName;
				m_Icon [m_Index].MakePixelPerfect ();
			}
		}
	}

	
	public void CloseMessage()
	{
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial( null );
		
		gameObject.SetActive(false);
		CSUIsManager.s_SetChildList(gameObject, false);

		//隱藏圖示
		m_Icon[m_Index].gameObject.SetActive (false);

		// The flag is cleared before ShowMessage so the next entry is displayed instead of queued
		// again. The entry is removed after it is shown, first in, first out.
		IsUse = false;
		if(m_ShowMessage.Count > 0)
		{
			ShowMessage(m_ShowMessage[0]);
			m_ShowMessage.RemoveAt(0);
		}
		else if(m_Callback != null)
		{
			m_Callback();
		}
	}
}
