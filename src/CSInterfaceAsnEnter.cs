/*
 * Entry button for the current assassin activity. Start takes the activity from the data center,
 * starts the countdown and may load a button image. FixedUpdate then refreshes the countdown to
 * the activity end. checkServerData loads assassin info first and changes scene once that
 * completes.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSInterfaceAsnEnter : MonoBehaviour
{
	public CSLobbyButton m_Button;

	public CSActivityData m_NowActivity;

	public UILabel m_Timer;

	public UITexture m_ButtonTexture;

	private long _NowServerTime;

	private long _EndTime;

	private bool _TimeCount;

	private void Start()
	{
		this.m_NowActivity = CSDataCenter.s_instance.m_NowAsnActivity;
		this._EndTime = this.m_NowActivity.m_TimeEnd;
		this._TimeCount = true;
		if (!string.IsNullOrEmpty(this.m_NowActivity.m_Icon))
		{
			base.StartCoroutine(this.LoadImage());
		}
	}

	private void OnDestroy()
	{
		this._TimeCount = false;
	}

	private void FixedUpdate()
	{
		this.CheckEndTime();
	}

	public IEnumerator LoadImage()
	{
		yield return base.StartCoroutine(CSDataCenter.s_instance.AsnDownloadImages(this.m_NowActivity.m_Icon, "EnterButton"));
		// The download leaves its texture on the data center; while that is null, the button keeps
		// its current texture.
		if (CSDataCenter.s_instance.m_EnterButton != null)
		{
			this.m_ButtonTexture.mainTexture = CSDataCenter.s_instance.m_EnterButton;
		}
		yield break;
	}

	public void checkServerData()
	{
		CSDataCenter.s_instance.LoadAssassinInfo(new Action(this.enterAssassin));
	}

	public void enterAssassin()
	{
		this.m_Button.ChangeScene();
	}

	public void CheckEndTime()
	{
		if (CSDataCenter.m_PKHallRoad != null && this._TimeCount)
		{
			this._NowServerTime = CSDataCenter.m_PKHallRoad.GetNowTime();
			long num = this._EndTime - this._NowServerTime;
			if (num <= 0L)
			{
				num = 0L;
			}
			if (num > 0L)
			{
				string str = CSCommonFunctionScript.TimeLongToStringCht(num);
				this.m_Timer.text = Localization.Get("RankEndTime") + ":[ffff00ff]" + str + "[-]";
			}
			else
			{
				this.m_Timer.text = Localization.Get("getItemActivityReward_-3");
				this._TimeCount = false;
			}
		}
	}
}
