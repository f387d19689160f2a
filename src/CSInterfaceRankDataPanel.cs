/*
 * Refreshes the sub-views of the ranking screen from data held by CSInterfaceRank.s_instance.
 * ResetRankItem shows up to three top players ordered by rank. The other Reset methods pass a type
 * code or the current rank info to their child views, and ParseRankTitle formats a rank-range
 * label.
 */
using UnityEngine;


public class CSInterfaceRankDataPanel : MonoBehaviour
{
	public CSInterfaceRank_RankItem[]		m_RankItem;
	public CSInterfaceRankSelfRank			m_SelfRank;
	public CSInterfaceRankInfo				m_RankInfo;
	public CSInterfaceRankReward			m_RankReward;
	public CSInterfaceRank_RoleInfo			m_RoleInfo;

	public CSRank_PlayerData[]				m_RankPlayer = new CSRank_PlayerData[3];

	public GameObject						m_TopPanel;

	public GameObject						m_None_Data = null;

	// Use this for initialization
	void Start()
	{
	}

	//種族職業
	public void ResetRoleInfo(int ind)
	{
		m_RoleInfo.SetData(ind);
	}

	// 重設
	public void ResetRankItem()
	{
		m_TopPanel.SetActive(true);
		int _length = CSInterfaceRank.s_instance.m_RankTopArray.Count;
		
		// The "no data" marker shows only when the top list is empty.
		if (_length <= 0)
			m_None_Data.SetActive(true);
		else
			m_None_Data.SetActive(false);
		
		for (int i = 0; i < 3; i++)
		{
			if (i < _length)
			{
				m_RankPlayer[i] = (CSRank_PlayerData)CSInterfaceRank.s_instance.m_RankTopArray[i];
			}
			else
			{
				m_RankPlayer[i] = null;
			}
		}

		// Orders the players by ascending m_RoleRank using pairwise swaps, so ranks 3, 1, 2 become
		// 1, 2, 3.
		CSRank_PlayerData _sortData = new CSRank_PlayerData();
		for (int i = 0; i < _length; i++)
		{
			for (int j = i + 1; j < _length; j++)
			{
				if (m_RankPlayer[i].m_RoleRank > m_RankPlayer[j].m_RoleRank)
				{
					_sortData = m_RankPlayer[i];
					m_RankPlayer[i] = m_RankPlayer[j];
					m_RankPlayer[j] = _sortData;
				}
			}
		}

		for (int i = 0; i < 3; i++)
		{
			// An empty slot hides its rank item.
			if (m_RankPlayer[i] == null)
			{
				m_RankItem[i].gameObject.SetActive(false);
			}
			else
			{
				m_RankItem[i].m_Index = i;
				m_RankItem[i].SetData(m_RankPlayer[i]);
			}
		}
	}

	public void ResetSelfRank(int _type)
	{
		// Type -1 means no rank and 0 fills in the data. Any other value changes nothing.
		switch(_type)
		{
		case -1:
			m_SelfRank.noRank();
			break;
		case 0:
			m_SelfRank.SetData();
			break;
		default:
			break;
		}
	}

	public void ResetRankInfo()
	{
		m_RankInfo.SetData(CSInterfaceRank.s_instance.m_NowRankInfo);
	}

	public void ResetRankReward(int _type)
	{
		switch(_type)
		{
		case -1:
			m_RankReward.noRank();
			break;
		case 0:
			m_RankReward.SetData();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Equal bounds give a single rank, so "5","5" gives "5". An end of "-1" means open-ended, so
	/// "11","-1" gives "11~end". Otherwise "4","10" gives "4~10".
	/// </summary>
	public string ParseRankTitle(string sRank, string eRank)
	{
		string _title = string.Empty;

		if (string.Equals(sRank, eRank))
		{
			return sRank;
		}

		if (string.Equals(eRank, "-1"))
		{
			eRank = "end";
		}

		return sRank + "~" + eRank;
	}
}
