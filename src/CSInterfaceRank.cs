/*
 * Drives a ranking screen by chaining server requests and routing each reply into the next
 * request. Start asks for the list of ranking events. The event reply stores them, selects the
 * first one and builds one button per event. Selecting an event requests its rewards and player
 * count. The reward reply asks for ranks 1–3, and the top-three reply asks for the user's own
 * rank. The user-rank reply then asks for the window of players just above that rank. When the
 * network connection flag is false, each Load method builds a reply-shaped Hashtable and passes it
 * to Send; otherwise it passes null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceRank : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no instance is alive.
	/// </summary>
	public static CSInterfaceRank		s_instance = null;
	
	public CSInterfaceRankDataPanel		m_RankDataPanel = null;
	/// <summary>
	/// Holds the players returned by the request for ranks 1 to 3.
	/// </summary>
	public ArrayList					m_RankTopArray = new ArrayList();
	/// <summary>
	/// Holds the players in the window above the user's own rank, filled once the user rank reply
	/// arrives.
	/// </summary>
	public ArrayList					m_RankForntArray = new ArrayList();
	public ArrayList					m_RankRewardArray = new ArrayList();
	public CSRank_PlayerData			m_SelfRankData = new CSRank_PlayerData();

	// event
	public GameObject					m_EventItem = null;
	public UIScrollView					m_ItemScrollView = null;
	public CSRank_RankInfo				m_NowRankInfo = new CSRank_RankInfo();
	private ArrayList					m_RankInfoArray = new ArrayList();
	private ArrayList					m_ItemArray = new ArrayList();
	private ArrayList					m_ScriptItemArray = new ArrayList();
	public GameObject					m_None_Data = null;
	/// <summary>
	/// Routes the next player list reply. At 0, a reply with three or fewer entries is stored as
	/// the top list; at 1, any reply is stored as the front list.
	/// </summary>
	private int							_switchList = 0;

	void Awake()
	{
		s_instance = this;
	}
	
	void OnDestroy()
	{
		s_instance = null;
		// Music and message changes are skipped while the application is quitting.
		if (!CSGameApplication.isQuitting)
		{
			CSAudioManager.m_AudioManager.ChangeMusic(5, true);
			CSMessageItem.s_instance.OnMessageHide();
		}
	}

	void OnEnable()
	{
		// Every handler added here is removed in OnDisable, so a disabled screen receives no
		// replies.
		getRankInfoS2C.onRespond += GetRankListOK;
		getRankRewardListS2C.onRespond += GetRankRewardInfoOK;
		getUserRankDataS2C.onRespond += GetUserRankInfoOK;
		getRankListS2C.onRespond += GetRankPlayerListOK;
		getPlayerCountS2C.onRespond += GetTotalPlayerOK;
	}

	void OnDisable()
	{
		getRankInfoS2C.onRespond -= GetRankListOK;
		getRankRewardListS2C.onRespond -= GetRankRewardInfoOK;
		getUserRankDataS2C.onRespond -= GetUserRankInfoOK;
		getRankListS2C.onRespond -= GetRankPlayerListOK;
		getPlayerCountS2C.onRespond -= GetTotalPlayerOK;
	}

	// Use this for initialization
	void Start()
	{
		CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
		CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.NULL);
		CSInterfaceBattleLoading.s_instance.SetVisible(false, null, false);

        Init();
	}
	
	public void Init()
	{
		LoadEventList();
	}

	public void LoadEventList()
	{
        CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable _parm = new Hashtable();

		// AppWeb
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList _rs = new ArrayList();
			
			// The locally built event list holds five entries with titles numbered 0 to 4.
			_parm.Add("size", 0);
			
			Hashtable _pkrs = new Hashtable();
			for (int i = 0; i < 5; i++)
			{
				_pkrs = new Hashtable();
				
				_pkrs.Add("id", "55648");
				_pkrs.Add("stime", 123456789);
				_pkrs.Add("etime", 123456789);
				_pkrs.Add("title", "挑戰" + i.ToString());
				_pkrs.Add("content", "資訊喔");
				_pkrs.Add("type", 700);
				_pkrs.Add("note", "020100" + (i + 1).ToString());
				_pkrs.Add("rule", "");
				
				_rs.Add(_pkrs);
			}
			_parm.Add("rs", _rs);
		}
		else
		{
			_parm = null;
		}

		getRankInfoC2S.Send(_parm);
	}
	
	// 點完選單後的資訊請求
	public void LoadEventInfo()
	{
		// Restarts the request chain for the selected event: rewards, then the top three, then the
		// user's rank, then the players above the user.
		LoadRankRewardList(m_NowRankInfo.m_RankUID, m_NowRankInfo.m_RankType);
	}

	public void LoadRankRewardList(string _id, int _type)
	{
		Hashtable _parm = new Hashtable();
		
		ArrayList _rs = new ArrayList();
		
		Hashtable _pkr = new Hashtable();
		Hashtable _reward_pkr = new Hashtable();
		// AppWeb
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			for (int i = 0; i < 5; i++)
			{
				_pkr = new Hashtable();
				
				_pkr.Add("id", 1);
				_pkr.Add("activity_id", "Test001");
				_pkr.Add("activity_type", 700);
				_pkr.Add("startRank", (i+1).ToString());
				_pkr.Add("endRank", (i+1).ToString());
				_reward_pkr = new Hashtable();
				_reward_pkr.Add("0201001", 1);
				_reward_pkr.Add("0103015", 8);
				_reward_pkr.Add("0201003", 1);
				_reward_pkr.Add("0201004", 1);
				_reward_pkr.Add("0201005", 1);
				_pkr.Add("reward", _reward_pkr);
				
				_rs.Add(_pkr);
			}
			_parm.Add("rs", _rs);
		}
		else
		{
			_parm = null;
		}
		
		// The reward list and the player count are sent one after the other, so GetTotalPlayerOK
		// writes into whichever event is current when its reply arrives.
		getRankRewardListC2S.Send(_id, _type, _parm);

		// AppWeb
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			_parm = new Hashtable();
			
			_parm.Add("total", 95539);
		}
		else
		{
			_parm = null;
		}
		
		getPlayerCountC2S.Send(_id, _type, _parm);
	}

	public void LoadUserData()
	{
        CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable _parm = new Hashtable();

		ArrayList _rs = new ArrayList();

		Hashtable _pkr = new Hashtable();

		Hashtable _reward_pkr = new Hashtable();

		// AppWeb
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			_parm = new Hashtable();
			
			_rs = new ArrayList();
			
			_reward_pkr = new Hashtable();
			
			_pkr = new Hashtable();
	
			_pkr.Add("id", 1);
			_pkr.Add("activity_id", "123456");
			_pkr.Add("activity_type", 700);
			// Random.Range with int arguments excludes the upper bound, so the rank is 1335 plus
			// 50 to 99 times 20, giving 2335 to 3315.
			_pkr.Add("rank", 1335 + UnityEngine.Random.Range(50, 100) * 20);
			_pkr.Add("auid", 12345678);
			_pkr.Add("role", "110000" + UnityEngine.Random.Range(1, 7));
			_pkr.Add("name", "哈哈哈哈排行榜");
			_pkr.Add("lv", 79);
			_pkr.Add("itemCount", 989);
			_pkr.Add("itemId", "0201001");
			_reward_pkr = new Hashtable();
	
			_reward_pkr.Add("0201001", 1);
			_reward_pkr.Add("0103015", 1);
			_reward_pkr.Add("0201002", 1);
			_reward_pkr.Add("0201003", 1);
			_reward_pkr.Add("0201004", 1);
			_reward_pkr.Add("0201005", 1);
			_reward_pkr.Add("0201006", 1);
			
			_pkr.Add("reward", _reward_pkr);
	
			_reward_pkr = new Hashtable();
			
			_reward_pkr.Add("startRank", 5);
			_reward_pkr.Add("endRank", 10);
			
			_pkr.Add("rankRange", _reward_pkr);
			
			_rs.Add(_pkr);

			_parm.Add("rs", _rs);
		}
		else
		{
			_parm = null;
		}

		getUserRankDataC2S.Send(m_NowRankInfo.m_RankUID, m_NowRankInfo.m_RankType, _parm);
	}

	public void LoadRankPlayerList(string _id, int _type, int _start, int _end)
	{
        CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable _parm = new Hashtable();
		
		// AppWeb
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList _rs = new ArrayList();
		
			_parm.Add("size", 0);
			
			Hashtable _pkrs = new Hashtable();	
			Hashtable _reward_pkr = new Hashtable();		

			// The loop starts at _start-1 and assigns rank i+1, so the generated ranks run from
			// _start to _end inclusive; for example, 1 and 3 give ranks 1, 2 and 3.
			for (int i = _start-1; i < _end; i++)
			{
				_pkrs = new Hashtable();
				
				_pkrs.Add("id", 1);
				_pkrs.Add("activity_id", "123456");
				_pkrs.Add("activity_type", 700);
				_pkrs.Add("rank", i+1);
				_pkrs.Add("auid", 12345678);
				_pkrs.Add("role", "110000" + UnityEngine.Random.Range(1, 7));
				_pkrs.Add("name", "TEST" + UnityEngine.Random.Range(1, 7));
				_pkrs.Add("lv", 79);
				_pkrs.Add("itemCount", UnityEngine.Random.Range(10, 700));
				_pkrs.Add("itemId", "0201001");
				_reward_pkr = new Hashtable();
				
				_reward_pkr.Add("startRank", 5);
				_reward_pkr.Add("endRank", 10);
				
				_pkrs.Add("rankRange", _reward_pkr);
	
				_rs.Add(_pkrs);
			}

			_parm.Add("rs", _rs);
		}
		else
		{
			_parm = null;
		}
		
		getRankListC2S.Send(_id, _type, _start, _end, _parm);
	}

	// 回傳排名資訊
	public void GetRankListOK(int error, CSRespondData.ParseRankReward result)
	{
        CSMessageWaitServer.s_instance.SetVisible(false);
		// The array is cleared before the empty check, so an empty reply also drops the previous
		// events.
		m_RankInfoArray.Clear();

		if (result.reward.Count <= 0)
		{
			CSMessageWaitServer.s_instance.SetVisible(false);
			m_None_Data.SetActive(true);
			return;
		}
		m_None_Data.SetActive(false);
		
		int i = 0;
		foreach (CSRank_RankInfo _rankInfo in result.reward)
		{
			// Each event keeps its position in the array, and ClickRankButton compares against it
			// to ignore repeated clicks.
			_rankInfo.m_Index = i;
			m_RankInfoArray.Add(_rankInfo);

			i++;
		}
		
		// The first event becomes the current one before the follow-up requests that read its UID
		// and type.
		m_NowRankInfo = m_RankInfoArray[0] as CSRank_RankInfo;
		
		// 回傳成功後連續向server發出請求
		LoadEventInfo();
		SetEventButton();
		m_RankDataPanel.ResetRankInfo();
	}

	// 回傳排名獎勵
	public void GetRankRewardInfoOK(int error, CSRespondData.ParseRankReward result)
	{
        CSMessageWaitServer.s_instance.SetVisible(false);
		m_RankRewardArray.Clear();

		foreach (CSRank_RankInfo _rank in result.reward)
		{
			m_RankRewardArray.Add(_rank);
		}

		// Asks for ranks 1 to 3; with _switchList at 0, GetRankPlayerListOK stores that reply as
		// the top list.
		LoadRankPlayerList(m_NowRankInfo.m_RankUID, m_NowRankInfo.m_RankType, 1, 3);
	}

	public void GetUserRankInfoOK(int error, CSRespondData.ParseRankUserData result)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		// On error 1001, the panel shows no own rank and _switchList goes back to 0, so the chain
		// stops here.
		if (error == 1001)
		{
			_switchList = 0;
			m_RankDataPanel.ResetSelfRank(-1);
			return;
		}

		m_SelfRankData = result.reward;

		m_RankDataPanel.ResetSelfRank(0);
		int _myRank = m_SelfRankData.m_RoleRank;
		int _start = 1;
		int _end = _myRank;
		// For ranks up to 30, the window is 1 through the user's own rank. Above 30, it is the 30
		// ranks directly above the user; for example, rank 50 gives _end 49 and _start 20.
		if (_myRank > 30)
		{
			_end = _myRank - 1;
			_start = _end - 29;
		}
		LoadRankPlayerList(m_NowRankInfo.m_RankUID, m_NowRankInfo.m_RankType, _start, _end);
	}

	public void GetTotalPlayerOK(int error, long result)
	{
		m_NowRankInfo.m_Total = result;
	}

	public void GetRankPlayerListOK(int error, List<CSRank_PlayerData> result)
	{
        CSMessageWaitServer.s_instance.SetVisible(false);
		// A reply for the user window with three or fewer entries still arrives with _switchList
		// at 1, so it goes to the front list.
		if (result.Count <= 3 && _switchList == 0)
		{
			m_RankTopArray.Clear();
			m_RankTopArray = new ArrayList();

			for (int i = 0; i < result.Count; ++i )
			{
				m_RankTopArray.Add(result[i]);
			}
			
			m_RankDataPanel.ResetRankItem();
			_switchList = 1;
			// The user rank request is sent only after the top list is stored and _switchList is
			// set to 1.
			LoadUserData();
		}
		else
		{
			m_RankForntArray.Clear();
			m_RankForntArray = new ArrayList();
			
			foreach (CSRank_PlayerData _data in result)
			{
				m_RankForntArray.Add(_data);
			}
			// Resetting to 0 lets the next top-three reply, after an event change, land in the top
			// list again.
			_switchList = 0;
		}
	}

	// 排行榜活動選項
	public void SetEventButton()
	{	
		// Only the tracking lists are cleared here; the button objects from an earlier call are
		// left in place.
		m_ItemArray.Clear();
		m_ScriptItemArray.Clear();
		
		int i = 0;
		foreach (CSRank_RankInfo _info in m_RankInfoArray)
		{
			GameObject _NowObject = (GameObject)GameObject.Instantiate(m_EventItem, Vector3.zero, Quaternion.identity);
			
			_NowObject.transform.parent = m_ItemScrollView.transform;
			_NowObject.transform.localScale = Vector3.one;
			float index = m_ItemArray.Count;
			// Buttons are spaced 200 apart starting at x = -300, so the third button (index 2)
			// sits at x = 100.
			_NowObject.transform.localPosition = new Vector3(0f - 300 + index * 200f, 50f, 0f);
			
			m_ItemArray.Add(_NowObject);
			
			CSInterfaceRankEventItem _NowScript = _NowObject.gameObject.GetComponent<CSInterfaceRankEventItem>();
			_NowScript.SetData(_info);
			_NowScript.m_Index = i;
			
			m_ScriptItemArray.Add(_NowScript);

			i++;
		}

		m_ItemScrollView.ResetPosition();
	}

	public void SetEventButtonOver(int ind)
	{
		// The index is not range-checked, so callers must pass a position that exists in the
		// button list.
		if (m_ScriptItemArray != null && m_ScriptItemArray.Count > 0)
		{
			(m_ScriptItemArray[ind] as CSInterfaceRankEventItem).SetOver();
		}
	}

	// 選擇排名活動後
	public void ClickRankButton(int ind)
	{
		// Clicking the event that is already selected sends nothing.
		if (m_NowRankInfo.m_Index != ind)
		{
			// 設定 NowRankInfo
			m_NowRankInfo = (CSRank_RankInfo)m_RankInfoArray[ind];
			m_RankDataPanel.ResetRankInfo();
			LoadEventInfo();
		}
	}
}
