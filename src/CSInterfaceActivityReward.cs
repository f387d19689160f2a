/*
 * Fills one activity reward row. SetData picks the bar sprite and finish icon from the reward's
 * state and builds the title from a localized template that uses NGUI color tags. It shows the
 * scroll arrows when there are more than four rewards. It then instantiates one item prefab per
 * reward inside the scroll view, and wires each item to the shared item tooltip callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSInterfaceActivityReward : MonoBehaviour
{
	/// <summary>
	/// Holds every item instance this row has created; its count sets the next item's x offset.
	/// </summary>
	private ArrayList m_ItemArray = new ArrayList();

	[SerializeField]
	private UILabel m_Title;

	[SerializeField]
	private GameObject m_FinishIcon;

	[SerializeField]
	private UISprite m_BG;

	[SerializeField]
	private GameObject m_Left;

	[SerializeField]
	private GameObject m_Right;

	[SerializeField]
	private GameObject m_ItemPrefab;

	[SerializeField]
	private GameObject m_ItmeScrollView;

	public CSInterfaceActivityReward()
	{
	}

	public void SetData(CSActivityReward RewardInfoList, CSActivityData ActivityData, bool IsShowFinishIcon)
	{
		// State 0 uses the plain bar and hides the finish icon. Any other state uses the
		// highlighted bar, and the icon then depends on IsShowFinishIcon.
		if (RewardInfoList.m_State == 0)
		{
			this.m_FinishIcon.SetActive(false);
			if (this.m_BG != null)
			{
				this.m_BG.spriteName = "act_bar";
			}
		}
		else
		{
			if (this.m_BG != null)
			{
				this.m_BG.spriteName = "act_bar_y";
			}
			if (IsShowFinishIcon)
			{
				this.m_FinishIcon.SetActive(true);
			}
			else
			{
				this.m_FinishIcon.SetActive(false);
			}
		}
		string text = Localization.Get(ActivityData.m_ActivityTypeData.m_ShowReward);
		// For IAP activities the reward ID is a note key into the IAP data, and only ## is
		// replaced, with the item name in green. The text stays unchanged if no IAP entry matches.
		if (ActivityData.m_Type == ActivityType.IAP_Item)
		{
			CSIAP cSIAPDataByNote = CSDataCenter.s_instance.GetIAPDataByNote(RewardInfoList.m_ID);
			if (cSIAPDataByNote != null)
			{
				text = text.Replace("##", "[00FF00]" + cSIAPDataByNote.m_ItemName + "[-]");
			}
		}
		else
		{
			// Other types put the raw reward ID in ## and the target item's name in @@, or drop @@
			// when the item is unknown.
			text = text.Replace("##", "[00FF00]" + RewardInfoList.m_ID + "[-]");
			CSDatabase.ItemInfo itemInfoById = CSDatabase.instance.GetItemInfoById(ActivityData.m_TargetItem.ToString());
			if (itemInfoById != null)
			{
				text = text.Replace("@@", "[FFC800]" + itemInfoById.m_name + "[-]");
			}
			else
			{
				text = text.Replace("@@", string.Empty);
			}
		}
		this.m_Title.text = text;
		this.m_Title.color = Color.white;
		// With five or more rewards the left and right arrows are shown; four or fewer hide them.
		if (RewardInfoList.m_Reward.Count > 4)
		{
			this.m_Left.SetActive(true);
			this.m_Right.SetActive(true);
		}
		else
		{
			this.m_Left.SetActive(false);
			this.m_Right.SetActive(false);
		}
		using (List<CSDatabase.RewardInfo>.Enumerator enumerator = RewardInfoList.m_Reward.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				CSDatabase.RewardInfo current = enumerator.Current;
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_ItemPrefab, Vector3.zero, Quaternion.identity);
				gameObject.transform.parent = this.m_ItmeScrollView.transform;
				gameObject.transform.localScale = Vector3.one;
				// Items sit 105 units apart in creation order, so the third one added lands at x =
				// 210.
				gameObject.transform.localPosition = new Vector3(105 * this.m_ItemArray.Count, 0f, 0f);
				this.m_ItemArray.Add(gameObject);
				CSItemObject componentInChildren = gameObject.gameObject.GetComponentInChildren<CSItemObject>();
				componentInChildren.m_ShowInit = true;
				componentInChildren.SetData(current.m_ID, current.m_Amount, null, new Action<CSItemObject>(CSMessageItem.s_instance.OverItem), true, false, false);
				componentInChildren.NotShowEquipAmount();
				componentInChildren.SetPlugBuff(0);
			}
		}
	}
}
