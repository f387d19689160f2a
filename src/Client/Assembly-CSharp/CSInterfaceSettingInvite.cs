/*
 * Runs the invite panel: it shows the player's own invite code, lets them enter someone else's
 * code once, and lists the invite reward tiers. UpdateInfo builds the whole view from CSDataCenter
 * and CSDatabase. ClickInvite sends the entered code, and CodeInviteResult stores it, locks the
 * input and marks the input-reward tier as done. The panel listens for the server answer only
 * while enabled, and it changes the atlas shader mode on Start and changes it back on destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

public class CSInterfaceSettingInvite : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no invite panel exists.
	/// </summary>
	public static CSInterfaceSettingInvite s_instance;

	[SerializeField]
	private UIPanel m_Panel;

	[SerializeField]
	private UIInput m_ExchangeInput;

	[SerializeField]
	private UILabel m_SelfCode;

	[SerializeField]
	private UILabel m_InviteCount;

	private ArrayList m_ItemArray = new ArrayList();

	[SerializeField]
	private GameObject m_OkButton;

	[SerializeField]
	private BoxCollider m_InputBox;

	[SerializeField]
	private GameObject m_ItemPrefab;

	[SerializeField]
	private UIScrollView m_ItemScrollView;

	private CSInterfaceSettingInviteReward m_SelfScript;

	/// <summary>
	/// The label's colour from the scene, kept as a colour code and put around the text, because
	/// Awake sets the label itself to white.
	/// </summary>
	private string m_Color_InviteCount;

	public CSInterfaceSettingInvite()
	{
	}

	private void Awake()
	{
		CSInterfaceSettingInvite.s_instance = this;
		this.m_Color_InviteCount = CSColor.GetBBCode(this.m_InviteCount.color);
		this.m_InviteCount.color = Color.white;
	}

	private void Clear()
	{
		foreach (UnityEngine.Object item in this.m_ItemArray)
		{
			UnityEngine.Object.Destroy(item);
		}
		this.m_ItemArray.Clear();
	}

	public void ClickCancel()
	{
		CSUIsManager.s_PanelEffect(this.m_Panel, false, new TweenDelegate.TweenCallback(this.Hide), true);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void ClickCopy()
	{
		ClipBoardHelper.SetText(this.m_SelfCode.text);
		CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Setting_CopySuccess"), 2f);
	}

	public void ClickInvite()
	{
		// The entered code must exactly fill the input's character limit before it is sent.
		if (this.m_ExchangeInput.value.Length != this.m_ExchangeInput.characterLimit)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Setting_InviteError"), 3f);
			return;
		}
		CSMessageWaitServer.s_instance.SetVisible(true);
		// When offline, a response table holding only a zero result is passed; when online the
		// argument is null.
		Hashtable pseudo = null;
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			pseudo = new Hashtable();
			pseudo.Add("res", 0);
		}
		EntertainIDC2S.Send(this.m_ExchangeInput.value, pseudo);
	}

	public void CodeInviteResult(int Error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (Error != 0)
		{
			string[] keyParts = new string[] { "EntertainID_", null };
			keyParts[1] = Error.ToString();
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get(string.Concat(keyParts)), 3f);
			return;
		}
		// Stores the accepted code in CSDataCenter; UpdateInfo and UpdateState read this value to
		// decide that input is done.
		CSDataCenter.s_instance.m_InputInviteCode = this.m_ExchangeInput.value;
		CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Setting_InviteSuccess"), 3f);
		this.SetInputEnable(false);
		// m_SelfScript is the tier with m_AccCount 0, found in UpdateInfo, so its finished mark
		// appears at once.
		this.m_SelfScript.UpdateState();
	}

	private void OnDestroy()
	{
		CSInterfaceSettingInvite.s_instance = null;
		// Puts back the atlas shader mode that Start set to 1.
		CSDataManager.s_instance.SetAtlasShaderMode(0);
	}

	private void OnDisable()
	{
		EntertainIDS2C.onRespond -= new Action<int>(this.CodeInviteResult);
	}

	private void OnEnable()
	{
		EntertainIDS2C.onRespond += new Action<int>(this.CodeInviteResult);
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
		CSUIsManager.s_PanelEffect(this.m_Panel, true, null, true);
		this.UpdateInfo();
	}

	private void SetInputEnable(bool IsEnable)
	{
		this.m_OkButton.gameObject.SetActive(IsEnable);
		this.m_InputBox.enabled = IsEnable;
	}

	private void Start()
	{
		CSDataManager.s_instance.SetAtlasShaderMode(1);
	}

	public void UpdateInfo()
	{
		// Only the part after the first underscore is shown, so "x_ABC" shows "ABC"; a code with
		// no underscore is shown whole.
		string[] codeParts = CSDataCenter.s_instance.m_SelfInviteCode.Split(new string[] { "_" }, StringSplitOptions.None);
		if (codeParts.Length != 1)
		{
			this.m_SelfCode.text = codeParts[1];
		}
		else
		{
			this.m_SelfCode.text = codeParts[0];
		}
		this.m_ExchangeInput.defaultText = Localization.Get("Setting_PleaseInputInviteCode");
		// Once a code has been entered, it is shown as the input's placeholder and the input is
		// locked, so a second code cannot be sent.
		if (CSDataCenter.s_instance.m_InputInviteCode != string.Empty)
		{
			codeParts = CSDataCenter.s_instance.m_InputInviteCode.Split(new string[] { "_" }, StringSplitOptions.None);
			if (codeParts.Length != 1)
			{
				this.m_ExchangeInput.defaultText = codeParts[1];
			}
			else
			{
				this.m_ExchangeInput.defaultText = codeParts[0];
			}
			this.SetInputEnable(false);
		}
		else
		{
			this.SetInputEnable(true);
		}
		string countText = string.Concat(Localization.Get("Setting_AccInviteCount"), ":");
		// The count is shown in green inside the label's own colour, for example
		// "<text>:[00FF00]4[-]".
		countText = string.Concat(countText, "[00FF00]", CSDataCenter.s_instance.m_InviteCount.ToString(), "[-]");
		this.m_InviteCount.text = string.Concat(this.m_Color_InviteCount, countText, "[-]");
		this.Clear();
		List<CSInviteData> inviteData = CSDatabase.instance.GetInviteData();
		// With no invite data there are no tiers to show, and input is locked even if no code was
		// entered yet.
		if (inviteData.Count == 0)
		{
			this.SetInputEnable(false);
			return;
		}
		ArrayList invites = new ArrayList();
		foreach (CSInviteData invite in inviteData)
		{
			invites.Add(invite);
		}
		// Sorted from lowest to highest m_AccCount, so the input-reward tier (count 0) is listed
		// first.
		invites.Sort(new CSInterfaceSettingInvite.InviteDoingComparer());
		foreach (CSInviteData invite in invites)
		{
			GameObject item = UnityEngine.Object.Instantiate<GameObject>(this.m_ItemPrefab, Vector3.zero, Quaternion.identity);
			item.transform.parent = this.m_ItemScrollView.transform;
			item.transform.localScale = Vector3.one;
			// Tiers are stacked downward 160 units apart: the second goes at y = -160.
			item.transform.localPosition = new Vector3(0f, this.m_ItemArray.Count * -160, 0f);
			this.m_ItemArray.Add(item);
			CSInterfaceSettingInviteReward rewardItem = item.gameObject.GetComponentInChildren<CSInterfaceSettingInviteReward>();
			rewardItem.SetData(invite);
			if (invite.m_AccCount != 0)
			{
				continue;
			}
			this.m_SelfScript = rewardItem;
		}
		this.m_ItemScrollView.ResetPosition();
	}

	public class InviteDoingComparer : IComparer
	{
		public InviteDoingComparer()
		{
		}

		/// <summary>
		/// Orders invite data by m_AccCount; anything that is not CSInviteData counts as equal.
		/// </summary>
		public int Compare(object x, object y)
		{
			if (!(x is CSInviteData) || !(y is CSInviteData))
			{
				return 0;
			}
			CSInviteData inviteX = (CSInviteData)x;
			CSInviteData inviteY = (CSInviteData)y;
			if (inviteX.m_AccCount < inviteY.m_AccCount)
			{
				return -1;
			}
			if (inviteX.m_AccCount > inviteY.m_AccCount)
			{
				return 1;
			}
			return 0;
		}
	}
}
