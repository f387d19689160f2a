/*
 * Shows one invite reward tier: a title, a done state and a row of reward items. SetData builds
 * the tier from CSInviteData. A tier with m_AccCount 0 stands for the reward for entering
 * someone's code, and any other tier is reached at that many invites. UpdateState can be called
 * again on its own to refresh only the done mark and background.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSInterfaceSettingInviteReward : MonoBehaviour
{
	[SerializeField]
	private UILabel m_Title;

	[SerializeField]
	private UISprite m_FinishIcon;

	[SerializeField]
	private UISprite m_BG;

	[SerializeField]
	private GameObject m_Left;

	[SerializeField]
	private GameObject m_Right;

	private ArrayList m_ItemArray = new ArrayList();

	[SerializeField]
	private GameObject m_ItemPrefab;

	[SerializeField]
	private GameObject m_ItmeScrollView;

	private CSInviteData m_InviteData;

	/// <summary>
	/// The title label's colour from the scene as a colour code, put around the text that SetData
	/// writes.
	/// </summary>
	private string m_Color_Title;

	public CSInterfaceSettingInviteReward()
	{
	}

	private void Awake()
	{
		// Keeps the label's colour from the scene as a code and sets the label to white, so the
		// colour now comes only from the code in the text.
		this.m_Color_Title = CSColor.GetBBCode(this.m_Title.color);
		this.m_Title.color = Color.white;
	}

	private void OnDestroy()
	{
		if (!CSGameApplication.isQuitting)
		{
			CSMessageItem.s_instance.OnMessageHide();
		}
	}

	public void SetData(CSInviteData InviteData)
	{
		this.m_InviteData = InviteData;
		string str = null;
		// A non-zero count puts the highlighted count in place of "##" in the count title; a zero
		// count uses the title for entering an invite code.
		if (this.m_InviteData.m_AccCount != 0)
		{
			str = Localization.Get("Setting_InviteCount");
			string[] mColor = new string[] { CSMessage.s_Color, null, null };
			mColor[1] = this.m_InviteData.m_AccCount.ToString();
			mColor[2] = "[-]";
			str = str.Replace("##", string.Concat(mColor));
		}
		else
		{
			str = Localization.Get("Setting_InviteInputReward");
		}
		UILabel mTitle = this.m_Title;
		string[] mColorTitle = new string[] { this.m_Color_Title, str, "[-]" };
		mTitle.text = string.Concat(mColorTitle);
		// The left and right arrows appear only when there are more than four rewards, for example
		// five.
		if (this.m_InviteData.m_Reward.Count <= 4)
		{
			this.m_Left.SetActive(false);
			this.m_Right.SetActive(false);
		}
		else
		{
			this.m_Left.SetActive(true);
			this.m_Right.SetActive(true);
		}
		this.UpdateState();
		foreach (CSDatabase.RewardInfo mReward in this.m_InviteData.m_Reward)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_ItemPrefab, Vector3.zero, Quaternion.identity);
			gameObject.transform.parent = this.m_ItmeScrollView.transform;
			gameObject.transform.localScale = Vector3.one;
			// Reward items are laid out 105 units apart along x, starting at zero.
			gameObject.transform.localPosition = new Vector3(105 * this.m_ItemArray.Count, 0f, 0f);
			this.m_ItemArray.Add(gameObject);
			CSItemObject componentInChildren = gameObject.gameObject.GetComponentInChildren<CSItemObject>();
			componentInChildren.m_ShowInit = true;
			componentInChildren.SetData(mReward.m_ID, mReward.m_Amount, null, new Action<CSItemObject>(CSMessageItem.s_instance.OverItem), true, false, false);
			componentInChildren.SetDragEnable(true);
			componentInChildren.NotShowEquipAmount();
		}
	}

	/// <summary>
	/// A count tier is done once the player's invite count reaches it, for example 3 invites
	/// against a tier of 3. The zero tier is done once an invite code has been stored.
	/// </summary>
	public void UpdateState()
	{
		bool flag = false;
		if (this.m_InviteData.m_AccCount != 0)
		{
			if (CSDataCenter.s_instance.m_InviteCount >= this.m_InviteData.m_AccCount)
			{
				flag = true;
			}
		}
		else if (CSDataCenter.s_instance.m_InputInviteCode != string.Empty)
		{
			flag = true;
		}
		if (!flag)
		{
			this.m_BG.spriteName = "act_bar";
		}
		else
		{
			this.m_BG.spriteName = "act_bar_y";
		}
		this.m_FinishIcon.gameObject.SetActive(flag);
	}
}
