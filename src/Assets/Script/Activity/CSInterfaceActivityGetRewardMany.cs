/*
 * Builds one exchange row. It shows what a reward entry gives in a horizontal strip and what it
 * costs in a vertical list, with an exchange button enabled only when enough of every cost item is
 * owned. SetData builds the row and returns its height for the parent's layout. ClickExchange
 * hands the row index to the parent's Exchange, and after a successful exchange the parent calls
 * UpdateButton and UpdateInfo.
 */
using UnityEngine;
using System.Collections;
using System;

public class CSInterfaceActivityGetRewardMany : MonoBehaviour
{
	ArrayList m_NeedItemArray = new ArrayList();
	
	[SerializeField]
	private UILabel m_Title;
	
	[SerializeField]
	private GameObject m_ItemPrefab;
	[SerializeField]
	private GameObject m_ItemInfoPrefab;
	[SerializeField]
	private GameObject m_ItemInfoAttach;
	
	[SerializeField]
	private UIButton m_Button;
	[SerializeField]
	private UILabel m_ButtonText;
	[SerializeField]
	private GameObject m_FinishIcon;
	[SerializeField]
	private UISprite m_BG;
	
	[SerializeField]
	private GameObject m_Left;
	[SerializeField]
	private GameObject m_Right;
	[SerializeField]
	private GameObject m_ItmeScrollView;

	[SerializeField]
	private GameObject m_RewardObject;
	
	CSInterfaceActivity m_InterfaceActivity;
	CSActivityData m_ActivityData;
	int m_Index = 0;
	/// <summary>
	/// Starts as None so the first FixedUpdate sees a change and sets the button.
	/// </summary>
	CSActivityData.OpenState m_PreState = CSActivityData.OpenState.None;
	CSActivityReward m_RewardInfoList;
	
	public float SetData(CSInterfaceActivity InterfaceActivity, CSActivityData ActivityData, int Index)
	{
		m_Title.text = Localization.Get(ActivityData.m_ActivityTypeData.m_ShowReward);

		m_InterfaceActivity = InterfaceActivity;
		m_ActivityData = ActivityData;
		m_Index = Index;
		m_RewardInfoList = ActivityData.m_Reward[m_Index];

		m_ButtonText.text = Localization.Get("Activity_Exchange");
		UpdateButton();
		SetRewardData();
		return SetNeedData();
	}

	void FixedUpdate()
	{
		// Checked every physics step, but the button is touched only when the open state changes;
		// NotOpen and Receive hide it.
		CSActivityData.OpenState l_State = m_ActivityData.GetOpenState();
		if (m_PreState != l_State)
		{
			m_PreState = l_State;
			if (l_State == CSActivityData.OpenState.NotOpen ||
				l_State == CSActivityData.OpenState.Receive)
			{
				m_Button.gameObject.SetActive(false);
			}
			else
			{
				UpdateButton();
			}
		}
	}

	/// <summary>
	/// The button is enabled only if every cost item is owned in at least the needed amount; an
	/// empty cost list enables it. State 0 means not yet exchanged; any other state shows the
	/// finish icon instead of the button.
	/// </summary>
	public void UpdateButton()
	{
		bool l_Enable = true;
		foreach (CSDatabase.RewardInfo i in m_RewardInfoList.m_TargetItem)
		{
			if (CSDatabase.instance.GetItemAmount(i.m_ID) < i.m_Amount)
			{
				l_Enable = false;
				break;
			}
		}

		if (m_RewardInfoList.m_State == 0)
		{
			m_FinishIcon.SetActive(false);
			if (m_BG != null)
				m_BG.spriteName = "act_bar";

			m_Button.gameObject.SetActive(true);
			if (l_Enable == true)
			{
				m_Button.enabled = true;
				m_Button.state = UIButtonColor.State.Normal;
			}
			else
			{
				m_Button.enabled = false;
				m_Button.state = UIButtonColor.State.Disabled;
			}
		}
		else
		{
			if (m_BG != null)
				m_BG.spriteName = "act_bar_y";
			
			m_FinishIcon.SetActive(true);
			m_Button.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Stacks cost rows 80 apart, then places the button and the reward strip below them. With two
	/// cost items the rows sit at 0 and -80, the button at -170 and the strip at -210. The returned
	/// height is 210 + 150 = 360.
	/// </summary>
	float SetNeedData()
	{
		float l_Num = 0;
		foreach (CSDatabase.RewardInfo i in m_RewardInfoList.m_TargetItem)
		{
			GameObject l_GO = Instantiate(m_ItemInfoPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			l_GO.transform.parent = m_ItemInfoAttach.transform;
			l_GO.transform.localScale = Vector3.one;
			l_GO.transform.localPosition = new Vector3(0, l_Num, 0);
			CSInterfaceActivityNeedInfo l_Info = l_GO.gameObject.GetComponentInChildren<CSInterfaceActivityNeedInfo>();
			l_Info.SetData(i);

			m_NeedItemArray.Add(l_Info);
			
			l_Num -= 80;
		}

		l_Num -= 10;
		m_Button.transform.localPosition = new Vector3(m_Button.transform.localPosition.x, l_Num, m_Button.transform.localPosition.z);
		
		l_Num -= 40;
		m_RewardObject.transform.localPosition = new Vector3(m_RewardObject.transform.localPosition.x, l_Num, m_RewardObject.transform.localPosition.z);

		return -l_Num + 150;
	}

	public void UpdateInfo()
	{
		foreach (CSInterfaceActivityNeedInfo i in m_NeedItemArray)
			i.UpdateInfo();
	}
	
	void SetRewardData()
	{
		// Arrows appear only for more than 4 reward items; each item is placed 105 to the right of
		// the previous one.
		if (m_RewardInfoList.m_Reward.Count > 4)
		{
			m_Left.SetActive(true);
			m_Right.SetActive(true);
		}
		else
		{
			m_Left.SetActive(false);
			m_Right.SetActive(false);
		}
		
		float l_AccPosX = 0;
		foreach (CSDatabase.RewardInfo i in m_RewardInfoList.m_Reward)
		{
			GameObject l_GO = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			l_GO.transform.parent = m_ItmeScrollView.transform;
			l_GO.transform.localScale = Vector3.one;
			l_GO.transform.localPosition = new Vector3(l_AccPosX, 0, 0);
			CSItemObject l_ItemObject = l_GO.gameObject.GetComponentInChildren<CSItemObject>();
			l_ItemObject.m_ShowInit = true;
			l_ItemObject.SetData(i.m_ID, i.m_Amount, null, CSMessageItem.s_instance.OverItem, true);
			l_ItemObject.NotShowEquipAmount();
			
			l_AccPosX += 105;
		}
	}
	
	public void ClickExchange()
	{
		m_InterfaceActivity.Exchange(m_Index);
	}
}
