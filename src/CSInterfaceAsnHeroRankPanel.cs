/*
 * Drives the assassin hero ranking panel. SetRankLabel builds the category tabs from the current
 * activity's label list and selects the first one. SetData rebuilds the ranked rows sorted by role
 * rank and then shows the panel. SwitchBtn moves the selection to another tab and asks the rank
 * button to load that category. Row items read m_NowLabel while filling themselves, so
 * SetRankLabel must have selected a tab before SetData runs. Rows and tabs are each tracked as
 * game objects plus their scripts, and both are destroyed and cleared on every rebuild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSInterfaceAsnHeroRankPanel : MonoBehaviour
{
	public CSInterfaceAsnHeroRankButton m_RankButton;

	public GameObject m_OtherRankItem;

	public UIScrollView m_ItemScrollView;

	public CSInterfaceAsnRankItem _SelfRankScript;

	public GameObject m_RankLabel;

	public CSInterfaceAsnRankLabelItem m_NowLabel;

	public UIScrollView m_LabelScrollView;

	public CSInterfaceAsnRoleInfo m_RankRoleInfo;

	public UILabel m_RankTitle;

	private ArrayList m_ItemArray = new ArrayList();

	/// <summary>
	/// Row scripts in display order; each row's m_Index is its position here.
	/// </summary>
	public List<CSInterfaceAsnRankItem> m_ScriptItemArray = new List<CSInterfaceAsnRankItem>();

	private ArrayList m_LabelArray = new ArrayList();

	private ArrayList m_ScriptLabelArray = new ArrayList();

	public void SetData(ArrayList _list)
	{
		if (this.m_ItemArray.Count > 0)
		{
			IEnumerator enumerator = this.m_ItemArray.GetEnumerator();
			{
				while (enumerator.MoveNext())
				{
					object obj = enumerator.Current;
					UnityEngine.Object.Destroy((GameObject)obj);
				}
			}
		}
		this.m_ItemArray.Clear();
		this.m_ScriptItemArray.Clear();
		List<CSAssassin_RankData> list = new List<CSAssassin_RankData>();
		foreach (CSAssassin_RankData current in _list)
		{
			list.Add(current);
		}
		// Exchange sort, ascending by m_RoleRank: ranks 3, 1, 2 become 1, 2, 3, so rank 1 is
		// placed at the top.
		CSAssassin_RankData temp = new CSAssassin_RankData();
		for (int i = 0; i < list.Count; i++)
		{
			for (int j = i + 1; j < list.Count; j++)
			{
				if (list[i].m_RoleRank > list[j].m_RoleRank)
				{
					temp = list[i];
					list[i] = list[j];
					list[j] = temp;
				}
			}
		}
		int num = 0;
		using (List<CSAssassin_RankData>.Enumerator enumerator3 = list.GetEnumerator())
		{
			while (enumerator3.MoveNext())
			{
				CSAssassin_RankData current2 = enumerator3.Current;
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_OtherRankItem, Vector3.zero, Quaternion.identity);
				gameObject.transform.parent = this.m_ItemScrollView.transform;
				gameObject.transform.localScale = Vector3.one;
				// Rows step down 70 units from y = 190, so the third row sits at y = 50.
				gameObject.transform.localPosition = new Vector3(0f, 190 - num * 70, 0f);
				this.m_ItemArray.Add(gameObject);
				CSInterfaceAsnRankItem component = gameObject.gameObject.GetComponent<CSInterfaceAsnRankItem>();
				component.SetData(current2);
				this.m_ScriptItemArray.Add(component);
				component.m_Index = num;
				num++;
			}
		}
		this.m_ItemScrollView.ResetPosition();
		this.OpenPanel();
	}

	public int SetRankLabel()
	{
		if (this.m_LabelArray.Count > 0)
		{
			IEnumerator enumerator = this.m_LabelArray.GetEnumerator();
			{
				while (enumerator.MoveNext())
				{
					object obj = enumerator.Current;
					UnityEngine.Object.Destroy((GameObject)obj);
				}
			}
		}
		this.m_LabelArray.Clear();
		this.m_ScriptLabelArray.Clear();
		// Returned when the activity has no labels; otherwise it is replaced by the first label's
		// value.
		int type = 1;
		int num = 0;
		using (List<int>.Enumerator enumerator2 = CSDataCenter.s_instance.m_NowAsnActivity.m_LabelNote.GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				int current = enumerator2.Current;
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_RankLabel, Vector3.zero, Quaternion.identity);
				gameObject.transform.parent = this.m_LabelScrollView.transform;
				gameObject.transform.localScale = Vector3.one * 0.8f;
				// Tabs are drawn at 0.8 scale and step down 70 units from y = 200.
				gameObject.transform.localPosition = new Vector3(0f, 200 - num * 70, 0f);
				this.m_LabelArray.Add(gameObject);
				CSInterfaceAsnRankLabelItem component = gameObject.gameObject.GetComponent<CSInterfaceAsnRankLabelItem>();
				component.m_Index = num;
				component.SetData(current);
				this.m_ScriptLabelArray.Add(component);
				// The first tab becomes the selected one and sets the title text.
				if (num == 0)
				{
					this.m_NowLabel = component;
					type = current;
					this.m_RankTitle.text = Localization.Get("AsnRankLabelDescript_" + this.m_NowLabel.m_Type.ToString());
				}
				num++;
			}
		}
		this.m_LabelScrollView.ResetPosition();
		return type;
	}

	public void SwitchBtn(CSInterfaceAsnRankLabelItem _item)
	{
		// Needs a current label set by SetRankLabel. The old tab is unhighlighted before the new
		// one is highlighted and its ranking is loaded.
		this.m_NowLabel.SwitchBg(false);
		this.m_NowLabel = _item;
		this.m_NowLabel.SwitchBg(true);
		this.m_RankTitle.text = Localization.Get("AsnRankLabelDescript_" + this.m_NowLabel.m_Type.ToString());
		this.m_RankButton.LoadRankList(this.m_NowLabel.m_Type);
	}

	public void CloseBPanel()
	{
		base.gameObject.SetActive(false);
	}

	public void OpenPanel()
	{
		base.gameObject.SetActive(true);
	}

	public void OpenRankRoleInfo(int _ind)
	{
		this.m_RankRoleInfo.SetData(_ind);
	}
}
