/*
 * Requests assassin ranking data and forwards the replies to the rank panel. OnEnable and
 * OnDisable attach this object's handlers to the two response events only while it is active.
 * OpenHeroRank asks the panel for the selected rank type and requests that list. Each request
 * shows the wait indicator, and the matching handler hides it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSInterfaceAsnHeroRankButton : MonoBehaviour
{
	public ArrayList m_RankArray = new ArrayList();

	public CSInterfaceAsnHeroRankPanel m_HeroRankPanel;

	public CSAssassin_RankData m_NowSelfData;

	private void OnEnable()
	{
		getAssassinRankDataS2C.onRespond += new Action<int, List<CSAssassin_RankData>>(this.GetRankListOK);
		getAssassinRankDataByAuidS2C.onRespond += new Action<int, CSAssassin_RankData>(this.GetUserRankOK);
	}

	private void OnDisable()
	{
		getAssassinRankDataS2C.onRespond -= new Action<int, List<CSAssassin_RankData>>(this.GetRankListOK);
		getAssassinRankDataByAuidS2C.onRespond -= new Action<int, CSAssassin_RankData>(this.GetUserRankOK);
	}

	private void Start()
	{
	}

	public void OpenHeroRank()
	{
		int type = this.m_HeroRankPanel.SetRankLabel();
		this.LoadRankList(type);
	}

	public void LoadRankList(int _type)
	{
		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable msgdata = new Hashtable();
		// With no connection, a hashtable goes with the request: "size" 0 and "rs" holding three
		// rows of four values each. With a connection, null is sent.
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			msgdata.Add("size", 0);
			ArrayList arrayList = new ArrayList();
			ArrayList arrayList2 = new ArrayList();
			arrayList2.Add(1);
			arrayList2.Add(500);
			arrayList2.Add("auid111");
			arrayList2.Add("Tester111" + _type.ToString());
			arrayList.Add(arrayList2);
			arrayList2 = new ArrayList();
			arrayList2.Add(2);
			arrayList2.Add(400);
			arrayList2.Add("auid222");
			arrayList2.Add("Tester222");
			arrayList.Add(arrayList2);
			arrayList2 = new ArrayList();
			arrayList2.Add(3);
			arrayList2.Add(300);
			arrayList2.Add("auid333");
			arrayList2.Add("Tester333");
			arrayList.Add(arrayList2);
			msgdata.Add("rs", arrayList);
		}
		else
		{
			msgdata = null;
		}
		getAssassinRankDataC2S.Send(_type, msgdata);
	}

	public void LoadUserRank(int _type)
	{
		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable msgdata = new Hashtable();
		// As with the list, an unconnected client sends one fixed four-value row under "data",
		// while a connected one sends null.
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList arrayList = new ArrayList();
			arrayList.Add(2);
			arrayList.Add(400);
			arrayList.Add("auid222");
			arrayList.Add("name222" + _type.ToString());
			msgdata.Add("data", arrayList);
		}
		else
		{
			msgdata = null;
		}
		// The current role's UID selects whose rank is fetched.
		getAssassinRankDataByAuidC2S.Send(_type, CSDataCenter.m_PKRoleInfo.UID, msgdata);
	}

	public void GetRankListOK(int error, List<CSAssassin_RankData> result)
	{
		// The error code is not checked here; the list is rebuilt from the result and handed to
		// the panel.
		CSMessageWaitServer.s_instance.SetVisible(false);
		this.m_RankArray.Clear();
		this.m_RankArray = new ArrayList();
		foreach (CSAssassin_RankData item in result)
		{
			this.m_RankArray.Add(item);
		}
		this.m_HeroRankPanel.SetData(this.m_RankArray);
	}

	public void GetUserRankOK(int error, CSAssassin_RankData result)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		// Only a success code (0) updates the stored self entry and the panel's own-rank row. The
		// wait indicator is hidden either way.
		if (error == 0)
		{
			this.m_NowSelfData = result;
			this.m_HeroRankPanel._SelfRankScript.SetData(this.m_NowSelfData);
		}
	}
}
