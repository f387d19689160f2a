/*
 * Builds the scrolling list of ranked players from CSInterfaceRank.s_instance.m_RankForntArray.
 * OpenPanel activates the panel and then rebuilds the list. Each rebuild destroys the rows made
 * last time, sorts a copy of the data by ascending m_RoleRank, and creates one row per entry from
 * m_OtherRankItem. The rows and their scripts are kept in two lists in the same order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceRankFrontThirty : MonoBehaviour
{
	public GameObject					   m_OtherRankItem;
	public UIScrollView					   m_ItemScrollView;
	ArrayList							   m_ItemArray = new ArrayList();
	ArrayList							   m_ScriptItemArray = new ArrayList();
	public CSInterfaceRank_RankItem		   _SelfRankScript;

	// Use this for initialization
	void Start()
	{
		CloseBPanel();
	}

	public void Init()
	{
	}
	
	public void SetData()
	{
		// Rows from an earlier SetData are destroyed first, so opening the panel again does not
		// stack duplicate rows.
		if (m_ItemArray.Count > 0)
		{
			foreach(GameObject _obj in m_ItemArray)
			{
				Destroy(_obj);
			}
		}
		m_ItemArray.Clear();
		m_ScriptItemArray.Clear();

		List<CSRank_PlayerData>	_rankArray = new List<CSRank_PlayerData>();

		foreach (CSRank_PlayerData _CData in CSInterfaceRank.s_instance.m_RankForntArray)
		{
			_rankArray.Add(_CData);
		}

		// 排排看
		CSRank_PlayerData _sortData = new CSRank_PlayerData();
		// Uses the same pairwise swap sort as the top-three panel, so ranks 4, 2, 9 become 2, 4,
		// 9.
		for (int i = 0; i < _rankArray.Count; i++)
		{
			for (int j = i + 1; j < _rankArray.Count; j++)
			{
				if (_rankArray[i].m_RoleRank > _rankArray[j].m_RoleRank)
				{
					_sortData = _rankArray[i];
					_rankArray[i] = _rankArray[j];
					_rankArray[j] = _sortData;
				}
			}
		}
		
		int i2 = 0;
		foreach(CSRank_PlayerData _data in _rankArray)
		{
			GameObject _NowObject = (GameObject)GameObject.Instantiate(m_OtherRankItem, Vector3.zero, Quaternion.identity);
			
            _NowObject.transform.parent = m_ItemScrollView.transform;
			_NowObject.transform.localScale = Vector3.one;
			// Rows stack 85 units apart going down: index 0 sits at y 0 and index 2 at y -170.
			_NowObject.transform.localPosition = new Vector3(0f, 0f - i2 * 85f, 0f);
			
			m_ItemArray.Add(_NowObject);
			
			CSInterfaceRank_RankItem _NowScript = _NowObject.gameObject.GetComponent<CSInterfaceRank_RankItem>();
			_NowScript.SetData(_data);
			
			m_ScriptItemArray.Add(_NowScript);
			_NowScript.m_Index = i2;
			
			i2++;
		}
			
		// Resets the scroll view after all rows are added, so it is positioned for the new
		// content.
		m_ItemScrollView.ResetPosition();
		
		// The self-rank row is given null data here.
		_SelfRankScript.SetData(null);
	}

	// 關閉B面板
	public void CloseBPanel()
	{
		gameObject.SetActive(false);
	}

	public void OpenPanel()
	{
		gameObject.SetActive(true);
		SetData();
	}
}
