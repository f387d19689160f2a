/*
 * Shows the player's PVP battle log as a vertical scroll list. Records are requested from the
 * server only while CSDataCenter.m_IsGetPvpRecord is false; they are stored with AddPvpRecord and
 * then flagged, so later openings build the list from the stored data. Show sorts the records by
 * battle time and lays them out newest first. Closing plays the panel effect and destroys the
 * panel in its finish callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class CSInterfacePVP_Log : MonoBehaviour 
{
	public class TimeDoingComparer : IComparer
	{
	    /// <summary>
	    /// Orders records by ascending m_BattleTime; anything that is not CSPVP_PlayerData compares
	    /// equal.
	    /// </summary>
	    public int Compare( object x , object y )
	    {
			if(!(x is CSPVP_PlayerData) || !(y is CSPVP_PlayerData))
			{
				return 0;
			}
			CSPVP_PlayerData a = (CSPVP_PlayerData) x;
			CSPVP_PlayerData b = (CSPVP_PlayerData) y;
	
	        if(a.m_BattleTime < b.m_BattleTime)
	        {
	            return -1;
	        }
	        else if(a.m_BattleTime > b.m_BattleTime)
	        {
	            return 1;
	        }
	        return 0;
	    }
	};	
	
	[SerializeField] private UIPanel				m_Panel;
	[SerializeField] private GameObject				m_ItemPrefab;
	[SerializeField] private UIScrollView			m_ItemScrollView;
	[SerializeField] private UILabel				m_NoPvpLogText;
	
	private ArrayList						m_ItemArray = new ArrayList();
	
	private void OnEnable ()
	{
		GetPvPBattleRecordS2C.onRespond += GetRecordResult;
	}
	
	private void OnDisable ()
	{
		GetPvPBattleRecordS2C.onRespond -= GetRecordResult;
	}	

	// Use this for initialization
	private void Start () 
	{
		if (!CSDataCenter.s_instance.m_IsGetPvpRecord)
		{
			GetRecordData();
		}				
		else
		{
			Show();
		}
	}

	private void GetRecordData  ()
	{
		CSMessageWaitServer.s_instance.SetVisible(true);
		
		Hashtable jsonObject = null;
		// Offline, ten random records are generated, each with a ctime some random amount before
		// now multiplied by 1000, random opponent fields and a variation from -1000 to 999.
		if (CSNetworkManager.s_NowNetwork.m_Connection == false)
		{
			jsonObject = new Hashtable();
			ArrayList list = new ArrayList();		
			for (int i = 0; i < 10; i++)
			{
				long time = 0;
				int num = Random.Range(0,4);
				switch(num)
				{
					case 0:
					time = CSDataCenter.s_instance.GetNowTime() - Random.Range(1,259200);
					break;
					case 1:
					time = CSDataCenter.s_instance.GetNowTime() - Random.Range(1,86400);
					break;
					case 2:
					time = CSDataCenter.s_instance.GetNowTime() - Random.Range(1,3600);
					break;
					case 3:
					time = CSDataCenter.s_instance.GetNowTime() - Random.Range(1,60);
					break;	
				}
				
				Hashtable item = new Hashtable();
				item.Add("ctime", time*1000);				
				item.Add("opponent_auid", Random.Range(100000,999999).ToString());
				item.Add("opponent_name", "Beleive"+Random.Range(1,100).ToString());
				item.Add("opponent_rid", "110000"+Random.Range(1,7).ToString());
				item.Add("opponent_lv", Random.Range(50,100));														
				item.Add("variation",Random.Range(-1000, 1000));
				
				list.Add(item);
			}
			jsonObject.Add("res","0");			
			jsonObject.Add("list", list);
		}		
		
		GetPvPBattleRecordC2S.Send(jsonObject);
	}
	
	private void GetRecordResult (int Error, ArrayList ResultData)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		if (Error == 0)
		{			
			// Each reply entry is added to the shared record list, and the flag stops later
			// openings from requesting again.
			foreach (CSRespondData.PvpBattleRecord Data in ResultData)
			{
				CSDataCenter.s_instance.AddPvpRecord(Data.ctime, Data.opponent_auid, Data.opponent_name, Data.opponent_rid, Data.opponent_lv, Data.variation);
			}
			CSDataCenter.s_instance.m_IsGetPvpRecord = true;
			
			Show();
		}
		else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetPvPBattleRecord_"+Error), 3f);
		}
	}	
	
	public void Show ()
	{
		// Opening the log clears the unseen-change flag and the lobby's PVP note.
		CSDataCenter.s_instance.m_PvpLogChange = false;
		if (CSInterfaceLobby.s_instance != null)
		{
			CSInterfaceLobby.s_instance.UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE.PVP, false);
		}
		
		ArrayList list = CSDataCenter.s_instance.m_PVP_RecordData;
		
		list.Sort(new TimeDoingComparer());
		
		// The list is sorted ascending, so walking it from the end puts the newest record at the
		// top; rows step down 100 units, at y 0, -100, -200.
		for (int i = list.Count -1; i >= 0; i--)
		{
			CSPVP_PlayerData	data = list[i] as CSPVP_PlayerData;			
			GameObject obj = Object.Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			obj.transform.parent = m_ItemScrollView.transform;
	        obj.transform.localScale = Vector3.one;	
			obj.transform.localPosition = new Vector3(0, -100*m_ItemArray.Count, 0);
			m_ItemArray.Add(obj);
			obj.gameObject.GetComponentInChildren<CSInterfacePVP_LogItem>().SetData(this, data);
		}
		
		// The empty-log text shows only when there are no records.
		if (list.Count > 0)
		{
			m_NoPvpLogText.gameObject.SetActive(false);
		}
		else
		{
			m_NoPvpLogText.gameObject.SetActive(true);
		}
	}
	
	public void ClickClose ()
	{		
		CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish);
	}
	
	public void CloseFinish ()
	{
		// Destroy takes effect at the end of the frame, so gameObject is still valid for
		// s_SetChildList; unused assets are released afterwards.
		Destroy(gameObject);	
		CSUIsManager.s_SetChildList(gameObject, false);
		
		Resources.UnloadUnusedAssets();
	}
}
