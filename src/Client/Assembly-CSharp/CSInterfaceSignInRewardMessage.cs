/*
 * Shows the sign-in reward pop-up: the reward item, its amount and an effect. The close button
 * appears only after the effect ends.
 */
using System;
using Holoville.HOTween.Core;
using UnityEngine;

public class CSInterfaceSignInRewardMessage : MonoBehaviour
{
	[SerializeField]
	private UIPanel m_Panel;

	[SerializeField]
	private GameObject m_ItemObjectAttach;

	[SerializeField]
	private UILabel m_ItemAmount;

	[SerializeField]
	private CSPlayEffect m_Effect;

	[SerializeField]
	private GameObject m_Button;

	[SerializeField]
	private GameObject m_ItemPrefab;

	public CSInterfaceSignInRewardMessage()
	{
	}

	public void ClickClose()
	{
		CSUIsManager.s_PanelEffect(this.m_Panel, false, new TweenDelegate.TweenCallback(this.CloseFinish), true);
	}

	public void CloseFinish()
	{
		base.gameObject.SetActive(false);
	}

	public void ShowReward(CSDatabase.RewardInfo Data)
	{
		base.gameObject.SetActive(true);
		CSUIsManager.s_PanelEffect(this.m_Panel, true, null, true);
		this.m_Button.gameObject.SetActive(false);
		// Makes the item from the prefab under the attach point each time a reward is shown.
		CSItemObject cSItemObject = CSItemObject.CloneAndSetObject(null, this.m_ItemPrefab, this.m_ItemObjectAttach, false);
		cSItemObject.ShowNewJigsawNumber(Data, false, new Action<CSItemObject>(CSMessageItem.s_instance.OverItem));
		UILabel uILabel = this.m_ItemAmount;
		int num = Data.m_Amount;
		// The amount is shown as "x" and the number, for example "x50".
		uILabel.text = string.Concat("x", num.ToString());
		// ShowFinish shows the close button again when the effect ends.
		this.m_Effect.Play(new Action(this.ShowFinish), false, float.MaxValue, false);
	}

	private void ShowFinish()
	{
		this.m_Button.gameObject.SetActive(true);
	}
}
