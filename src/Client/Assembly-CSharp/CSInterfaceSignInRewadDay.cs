/*
 * Shows one day cell of the sign-in calendar: the day number, the reward item and the claimed
 * marks. SetData fills the cell and highlights the day that can be claimed. ClickGet plays the
 * claim animation and then calls back to the panel when it ends.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class CSInterfaceSignInRewadDay : MonoBehaviour
{
	[SerializeField]
	private UILabel m_Day;

	[SerializeField]
	private UISprite m_BackGround;

	[SerializeField]
	private UISprite m_GetIcon;

	[SerializeField]
	private UISprite m_Mask;

	[SerializeField]
	private GameObject m_ItemObjectAttach;

	public string m_ItemID;

	public int m_ItemAmount;

	public int m_Index;

	private Action m_GetCallBack;

	public CSInterfaceSignInRewadDay()
	{
	}

	private void Awake()
	{
		// The cell stays hidden until SetData fills it, so cells with no data for their day are
		// not shown.
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the claim mark with an alpha and scale tween. GetFinish runs when it ends, adds the
	/// mask and then calls the given callback.
	/// </summary>
	public void ClickGet(Action GetCallBack)
	{
		this.m_GetCallBack = GetCallBack;
		this.m_GetIcon.gameObject.SetActive(true);
		CSCommonFunctionScript.AlphaAndScale(this.m_GetIcon, 0f, 3f, 0.2f, EaseType.Linear, new TweenDelegate.TweenCallback(this.GetFinish), 0f);
	}

	private void GetFinish()
	{
		this.m_Mask.gameObject.SetActive(true);
		if (this.m_GetCallBack != null)
		{
			this.m_GetCallBack();
		}
	}

	public void SetData(GameObject ItemPrefab, int Index, string ItemID, int ItemAmount)
	{
		base.gameObject.SetActive(true);
		this.m_Index = Index;
		this.m_ItemID = ItemID;
		this.m_ItemAmount = ItemAmount;
		this.m_Day.text = Index.ToString();
		// Days up to the number already signed in show as claimed, with the mark and the mask;
		// later days show neither.
		if (Index > CSDataCenter.s_instance.m_AccSignIn)
		{
			this.m_GetIcon.gameObject.SetActive(false);
			this.m_Mask.gameObject.SetActive(false);
		}
		else
		{
			this.m_GetIcon.gameObject.SetActive(true);
			this.m_Mask.gameObject.SetActive(true);
		}
		CSItemObject cSItemObject = CSItemObject.CloneAndSetObject(null, ItemPrefab, this.m_ItemObjectAttach, false);
		cSItemObject.m_ShowInit = true;
		cSItemObject.SetData(this.m_ItemID, this.m_ItemAmount, null, new Action<CSItemObject>(CSMessageItem.s_instance.OverItem), true, false, false);
		cSItemObject.m_Amount.text = this.m_ItemAmount.ToString();
		cSItemObject.NotShowEquipAmount();
		// Highlights the day to claim next, or the last day claimed if nothing can be claimed now.
		// With 5 days signed in, day 6 is lit while a claim is open, otherwise day 5.
		bool flag = false;
		if (!CSDataCenter.s_instance.m_SignInCanGet)
		{
			if (Index == CSDataCenter.s_instance.m_AccSignIn)
			{
				flag = true;
			}
		}
		else if (Index == CSDataCenter.s_instance.m_AccSignIn + 1)
		{
			flag = true;
		}
		if (flag)
		{
			this.m_BackGround.color = new Color(0.3921569f, 1f, 1f);
		}
	}
}
