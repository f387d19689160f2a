/*
 * Shows the reward preview for one wish-pool tier. Show sets the title and note and, when the tier
 * key exists, lists its item ids through pooled CSItemName entries; Click_Close hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSInterfaceWishContentDetail : MonoBehaviour {

	/// <summary>
	/// 標題
	/// </summary>
	[SerializeField]
	private UILabel m_Title;

	/// <summary>
	/// 提示文字
	/// </summary>
	[SerializeField]
	private UILabel m_Note;

	/// <summary>
	/// 道具樣板物件
	/// </summary>
	[SerializeField]
	private GameObject m_ExampleItem;

	/// <summary>
	/// 滑動條
	/// </summary>
	[SerializeField]
	private UIScrollView m_ScrollView;

	/// <summary>
	/// 滑動條附掛點
	/// </summary>
	[SerializeField]
	private GameObject m_ScrollAttach;

	/// <summary>
	/// 道具列表
	/// </summary>
	private List<CSItemName> m_ListItem = new List<CSItemName>();

	/// <param name="data">資料</param>
	/// <param name="iterval">區間</param>
	public void Show(CSDataCenter.CSWishPoolData data, int iterval)
	{
		gameObject.SetActive(true);
		m_Title.text = data.m_Ttile + "-" + Localization.Get("Wish_ContentDetail");
		m_Note.text = data.m_Note;

		// An unknown tier leaves the previous item list as it was.
		if (data.m_StarInterval.ContainsKey(iterval))
		{
			CreateExampleItem(data.m_StarInterval[iterval]);
		}
	}

	/// <summary>
	/// 建立道具實體
	/// </summary>
	/// <param name="data">道具id列表</param>
	private void CreateExampleItem(List<string> data)
	{
		m_ScrollView.ResetPosition();
		int Count = 0;

		foreach (var item in data)
		{
			if (m_ListItem.Count <= Count)
			{
				GameObject newItem = GameObject.Instantiate(m_ExampleItem);
				newItem.transform.parent = m_ScrollAttach.transform;
				newItem.transform.localScale = Vector3.one;
				// New entries fill a two-row grid 120 units apart: entry 3 goes to (1, -1) * 120 =
				// (120, -120). Reused entries keep their first position.
				newItem.transform.localPosition = new Vector3(Count / 2, (Count % 2) * -1, 0) * 120;
				CSItemName itemController = newItem.GetComponent<CSItemName>();
				itemController.Init(item);
				m_ListItem.Add(itemController);
			}
			else
			{
				m_ListItem[Count].gameObject.SetActive(true);
				m_ListItem[Count].Init(item);
			}
			Count++;
		}
		// Pooled entries past the new list are hidden rather than destroyed.
		for (int i = Count; i < m_ListItem.Count; ++i)
		{
			m_ListItem[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 關閉
	/// </summary>
	private void Click_Close()
	{
		gameObject.SetActive(false);
	}
}
