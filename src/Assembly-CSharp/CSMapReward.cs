/*
 * Shows the reward panel after a chapter result: gold, experience and a grid of reward items. The
 * close button stays hidden until the panel effect finishes. Closing fades the panel out. If the
 * level rose, the level-up message opens with ClickLevelUpOK as its callback; otherwise
 * ClickLevelUpOK runs directly, creating the chapter's NPC and running the tutorial wait list.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSMapReward : MonoBehaviour
{
	/// <summary>
	/// Holds the item instances made for the current display; Clear destroys them before each
	/// refill.
	/// </summary>
	private ArrayList m_ItemArray = new ArrayList();
	[SerializeField]
	private UIPanel m_Panel;
	[SerializeField]
	private UILabel m_Coin;
	[SerializeField]
	private UILabel m_Exp;
	[SerializeField]
	private GameObject m_ItemPrefab;
	[SerializeField]
	private UIScrollView m_ItemScrollView;
	[SerializeField]
	private CSPlayEffect m_Effect;
	[SerializeField]
	private GameObject m_BtnClose;
	private CSDatabase.ChapterInfo m_ChapterData;

	private void OnDestroy()
	{
		// Skipped while the application quits, so the shared message item is not touched during
		// shutdown.
		if (!CSGameApplication.isQuitting)
		{
			CSMessageItem.s_instance.OnMessageHide();
		}
	}

	private void Clear()
	{
		if (this.m_ItemArray == null)
		{
			return;
		}
		foreach (var entry in this.m_ItemArray)
		{
			var item = (GameObject)entry;
			UnityEngine.Object.Destroy(item);
		}
		this.m_ItemArray.Clear();
	}

	public void OnMessageDisplay(CSRespondData.StraightAheadChapterResult result, CSDatabase.ChapterInfo ChapterData)
	{
		this.m_ChapterData = ChapterData;
		CSUIsManager.s_PanelEffect(this.m_Panel, true, null, true);
		this.m_BtnClose.gameObject.SetActive(false);
		this.m_Panel.gameObject.SetActive(true);
		this.m_Coin.text = result.gold.ToString();
		this.m_Exp.text = Localization.Get("Exp") + ":" + result.add_exp;
		this.Clear();
		foreach (CSRespondData.Reward reward in result.reward)
		{
			// Items fill rows of three, spaced 105 units across and 110 units down per row. The
			// fifth reward (count 4) lands at column 1, row 1, position (105, -110).
			var column = this.m_ItemArray.Count % 3;
			var row = this.m_ItemArray.Count / 3;
			var item = UnityEngine.Object.Instantiate(this.m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			item.transform.parent = this.m_ItemScrollView.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(105 * column, -110 * row, 0f);
			this.m_ItemArray.Add(item);
			var itemObject = item.gameObject.GetComponentInChildren<CSItemObject>();
			itemObject.SetData(reward.id, reward.amount, null, new Action<CSItemObject>(CSMessageItem.s_instance.OverItem), true, false, false);
			itemObject.ShowAddIcon(reward.id);
		}
		// Runs after all items are placed, so the scroll view starts at the beginning of the new
		// content.
		this.m_ItemScrollView.ResetPosition();
		this.m_Effect.Play(new Action(this.PlayEnd), false, float.MaxValue, false);
	}

	private void PlayEnd()
	{
		this.m_BtnClose.gameObject.SetActive(true);
	}

	public void OnMessageHide()
	{
		CSMessageItem.s_instance.OnMessageHide();
		CSUIsManager.s_PanelEffect(this.m_Panel, false, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.OnMessageHideFinish), true);
	}

	public void OnMessageHideFinish()
	{
		this.m_Panel.gameObject.SetActive(false);
	}

	public void ClickHide()
	{
		this.OnMessageHide();
		// The level-up message opens only when the stored after-level is higher than the
		// before-level.
		if (CSGameManager.s_PKHallRoadLevelAfter > CSGameManager.s_PKHallRoadLevelBefore)
		{
			CSMessageLevelUp.s_instance.OnMessageDisplay(CSGameManager.s_PKHallRoadApBefore, CSGameManager.s_PKHallRoadLevelBefore, CSGameManager.s_PKHallRoadLevelAfter, new Action(this.ClickLevelUpOK));
		}
		else
		{
			this.ClickLevelUpOK();
		}
	}

	private void ClickLevelUpOK()
	{
		CSDataCenter.s_instance.CreateNPC(this.m_ChapterData);
		CSTutorialUnlock.s_DoWaitList();
	}

	private void ClickUnLockOK()
	{
		CSDataCenter.s_instance.CreateNPC(this.m_ChapterData);
	}
}
