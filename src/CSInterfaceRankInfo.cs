/*
 * Shows one ranking's details: the reward item, the ranking name, a caption and a countdown to its
 * end. SetData loads a ranking and restarts the countdown. FixedUpdate then calls CheckEndTime on
 * every fixed step until the ranking is over.
 */
using UnityEngine;

public class CSInterfaceRankInfo : MonoBehaviour
{
	[SerializeField]
	CSItemObject	m_ItemPerfab = null;
	[SerializeField]
	UILabel			m_RankName = null;
	[SerializeField]
	UILabel			m_Caption = null;
	[SerializeField]
	UILabel			m_EndTime = null;

	public CSRank_RankInfo	m_RankInfo = new CSRank_RankInfo();
	private long			_NowServerTime = 0;
	private long			_EndTime = 0;
	private bool			_TimeCount = true;

	void Start()
	{
		_NowServerTime = CSDataCenter.m_PKHallRoad.GetNowTime();
	}

	void FixedUpdate()
	{
		CheckEndTime();
	}

	public void SetData(CSRank_RankInfo _Data)
	{
		gameObject.SetActive(true);
		// Setting this back to true lets a reused panel count down again after an earlier ranking
		// ended.
		_TimeCount = true;

		m_EndTime.text = string.Empty;

		m_RankInfo = _Data;
		m_ItemPerfab.SetData(m_RankInfo.m_CollectItemID);
		string _ItemName = string.Empty;
		CSDatabase.ItemInfo _ItemInfo = CSDatabase.instance.GetItemInfoById(m_RankInfo.m_CollectItemID);
		if (_ItemInfo != null)
			_ItemName = _ItemInfo.m_name;

		m_RankName.text = m_RankInfo.m_RankName;
		// When the item is not found, the caption ends with an empty "<>".
		m_Caption.text = Localization.Get("RankInfoText") + "\n<" + _ItemName + ">";

		// m_EndTime is divided by 1000 before it is compared with GetNowTime; for example, 90000
		// becomes 90.
		_EndTime = m_RankInfo.m_EndTime / 1000;
		CheckEndTime();
	}

	// 檢查是否活動結束
	public void CheckEndTime()
	{
		// 結束後就不更新了
		if (!_TimeCount)
			return;

		// 還沒結束
		if (!m_RankInfo.m_RankOver)
		{
			_NowServerTime = CSDataCenter.m_PKHallRoad.GetNowTime();
			long _Offset = _EndTime - _NowServerTime;
			// When time runs out, the offset is clamped to zero so the countdown never shows a
			// negative value. The ranking is then marked over, and CSInterfaceRank is told which
			// event button to mark.
			if (_Offset <= 0)
			{
				_Offset = 0;
				m_RankInfo.m_RankOver = true;
				CSInterfaceRank.s_instance.SetEventButtonOver(m_RankInfo.m_Index);
			}
			string _Time = CSCommonFunctionScript.TimeLongToStringCht(_Offset);
			m_EndTime.text = Localization.Get("RankEndTime") + ":[ffff00ff]" + _Time + "[-]";
		}
		// 結束後
		else
		{
			// On the next call after the ranking ends, this shows the end text and stops further
			// updates until SetData is called again.
			m_EndTime.text = Localization.Get("getItemActivityReward_-3");
			_TimeCount = false;
		}
	}
}
