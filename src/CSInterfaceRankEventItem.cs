/*
 * One button in the ranking event list. It shows a ranking's name, shows the time label when the
 * ranking has ended, and reports its index to CSInterfaceRank when clicked.
 */
using UnityEngine;

public class CSInterfaceRankEventItem : MonoBehaviour
{
	// Visual
	[SerializeField]
	UISprite			m_Bg = null;
	[SerializeField]
	UISprite			m_RankIcon = null;
	[SerializeField]
	UILabel				m_RankName = null;
	[SerializeField]
	UILabel				m_RankTime = null;

	public int			m_Index = 0;
	CSRank_RankInfo		m_Data = null;

	private long		_NowServerTime = 0;
	private long		_EndTime = 0;

	public void SetData(CSRank_RankInfo _Data)
	{
		m_Data = _Data;
		m_RankName.text = m_Data.m_RankName;

		// 檢查是否時間已結束
		if (m_Data.m_RankOver)
			m_RankTime.gameObject.SetActive(true);
		else
			m_RankTime.gameObject.SetActive(false);

		// Activates the button if it was inactive, so an item that was hidden reappears once data
		// is set.
		if (!gameObject.activeSelf)
			gameObject.SetActive(true);
	}

	public void SetOver()
	{
		m_RankTime.gameObject.SetActive(true);
	}

	public void OnClickButton()
	{		
		CSInterfaceRank.s_instance.ClickRankButton(m_Index);
	}
}
