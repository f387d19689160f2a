/*
 * Shows one assassin chapter's details. SetData stores the chapter and fills the boss icon and
 * name, the stage number, round count, win condition, AP cost and experience labels. It then
 * rebuilds the reward strip from every reward list in the chapter. Previous reward objects are
 * destroyed first, and each new item is half size, spaced 50 units apart, and indexed by its
 * position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSInterfaceAsnInfo : MonoBehaviour
{
	public UILabel m_BossName;

	public UILabel m_BossCount;

	public UILabel m_BattleCount;

	public UILabel m_WinInfo;

	public UILabel m_UsedAP;

	public UILabel m_GetEXP;

	public GameObject m_ItemObject;

	public UIScrollView m_ScrollView;

	public CSInterfaceAsnBossIcon m_BossIcon;

	private ArrayList m_ItemArray = new ArrayList();

	private ArrayList m_ScriptItemArray = new ArrayList();

	private CSDatabase.ChapterInfo m_Info;

	private void Start()
	{
	}

	public void SetData(CSDatabase.ChapterInfo _info, int _stage = 0)
	{
		this.m_Info = _info;
		CSDatabase.NpcInfo npcInfo = new CSDatabase.NpcInfo();
		npcInfo = CSDatabase.instance.GetNpcInfoById(this.m_Info.m_NPCID);
		this.m_BossIcon.SetData(npcInfo);
		this.m_BossName.text = npcInfo.m_name;
		this.m_BossCount.text = Localization.Get("AsnBattleStage");
		// While the assassin run is not finished, the stage shown is the next one, so a _stage of
		// 2 displays 3. Once finished, the value is shown unchanged.
		if (!CSDataCenter.s_instance.m_AsnFinished)
		{
			_stage++;
		}
		this.m_BossCount.text = this.m_BossCount.text.Replace("##", _stage.ToString());
		this.m_BattleCount.text = this.m_Info.m_RoundCount.ToString();
		int conditionType = this.m_Info.m_ConditionType;
		// The win text template is chosen by condition type, and its ## is filled with the
		// condition value.
		this.m_WinInfo.text = Localization.Get("ChapterConditionType_" + conditionType.ToString());
		this.m_WinInfo.text = this.m_WinInfo.text.Replace("##", this.m_Info.m_ConditionValue.ToString());
		this.m_UsedAP.text = this.m_Info.m_AP_Need.ToString();
		this.m_GetEXP.text = this.m_Info.m_Exp_Hallroad.ToString();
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
		List<CSDatabase.RewardInfo> list = new List<CSDatabase.RewardInfo>();
		// All reward lists are flattened into one strip in the dictionary's enumeration order.
		foreach (List<CSDatabase.RewardInfo> current in this.m_Info.m_Reward.Values)
		{
			foreach (CSDatabase.RewardInfo current2 in current)
			{
				list.Add(current2);
			}
		}
		int num = 0;
		using (List<CSDatabase.RewardInfo>.Enumerator enumerator4 = list.GetEnumerator())
		{
			while (enumerator4.MoveNext())
			{
				CSDatabase.RewardInfo current3 = enumerator4.Current;
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_ItemObject, Vector3.zero, Quaternion.identity);
				gameObject.transform.parent = this.m_ScrollView.transform;
				gameObject.transform.localScale = Vector3.one * 0.5f;
				// The item at position 3 lands at x = 150.
				gameObject.transform.localPosition = new Vector3(num * 50, 0f, 0f);
				gameObject.SetActive(true);
				this.m_ItemArray.Add(gameObject);
				CSItemObject componentInChildren = gameObject.gameObject.GetComponentInChildren<CSItemObject>();
				componentInChildren.m_ShowInit = true;
				componentInChildren.SetData(current3.m_ID, current3.m_Amount, null, new Action<CSItemObject>(CSMessageItem.s_instance.OverItem), true, false, false);
				componentInChildren.m_Amount.text = current3.m_Amount.ToString();
				componentInChildren.NotShowEquipAmount();
				componentInChildren.m_Index = num;
				this.m_ScriptItemArray.Add(componentInChildren);
				num++;
			}
		}
		// Resets the scroll view so the rebuilt strip starts at its first item.
		this.m_ScrollView.ResetPosition();
	}
}
