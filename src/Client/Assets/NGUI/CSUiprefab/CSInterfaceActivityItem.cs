/*
 * One row in the activity list. SetData binds the owning interface and the activity data, then
 * fills in the title, icon and date range. UpdateBG and OnClick compare this row's ID with the
 * interface's current activity to highlight or select it. FixedUpdate polls the open state, and
 * m_PreState makes labels and icon colour change only on a state transition.
 */
using System;
using UnityEngine;

public class CSInterfaceActivityItem : MonoBehaviour
{
	private CSActivityData.OpenState m_PreState;

	[SerializeField]
	private UISprite m_BG;

	[SerializeField]
	private UISprite m_Icon;

	[SerializeField]
	private UILabel m_Title;

	[SerializeField]
	private UILabel m_Time;

	[SerializeField]
	private UILabel m_Open;

	[SerializeField]
	private UISprite m_GetIcon;

	private CSInterfaceActivity m_InterfaceActivity;

	private CSActivityData m_Data = null;

	public CSInterfaceActivityItem()
	{
		// None matches no handled case, so the first FixedUpdate applies whatever the current
		// state is.
		this.m_PreState = CSActivityData.OpenState.None;
	}

	public void SetData(CSInterfaceActivity InterfaceActivity, CSActivityData Data)
	{
		this.m_InterfaceActivity = InterfaceActivity;
		this.m_Data = Data;
		this.m_Title.text = this.m_Data.m_Title;
		// Note 1 and note 2 pick fixed icons; any other value uses the activity type's icon.
		if (this.m_Data.m_Note == 1)
		{
			this.m_Icon.spriteName = "bounsshow016";
		}
		else if (this.m_Data.m_Note == 2)
		{
			this.m_Icon.spriteName = "bounsshow015";
		}
		else
		{
			this.m_Icon.spriteName = this.m_Data.m_ActivityTypeData.m_Icon;
		}
		string text = Localization.Get("ActivityTime_2");
		DateTime time = CSCommonFunctionScript.GetTime(this.m_Data.m_TimeStart);
		text = text.Replace("##", time.Month.ToString());
		text = text.Replace("@@", time.Day.ToString());
		// The start date is filled in before the second template is appended; otherwise Replace
		// would write the start month and day into both halves. Example: start 3/5 and end 4/1
		// fill the first copy with 3 and 5 and the second with 4 and 1.
		text = text + " " + Localization.Get("ActivityTime_To") + " ";
		text += Localization.Get("ActivityTime_2");
		DateTime time2 = CSCommonFunctionScript.GetTime(this.m_Data.m_TimeEnd);
		text = text.Replace("##", time2.Month.ToString());
		text = text.Replace("@@", time2.Day.ToString());
		this.m_Time.text = text;
	}

	public void UpdateBG()
	{
		if (this.m_InterfaceActivity.m_NowActivityData.m_ID == this.m_Data.m_ID)
		{
			this.m_BG.spriteName = "act_bar_y";
		}
		else
		{
			this.m_BG.spriteName = "act_bar";
		}
	}

	public void OnClick()
	{
		// Clicking the row that is already selected does nothing, not even a sound.
		if (this.m_InterfaceActivity.m_NowActivityData.m_ID != this.m_Data.m_ID)
		{
			CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
			this.m_InterfaceActivity.ClickItem(this.m_Data);
		}
	}

	private void FixedUpdate()
	{
		switch (this.m_Data.GetOpenState())
		{
		case CSActivityData.OpenState.NotOpen:
			if (this.m_PreState != CSActivityData.OpenState.NotOpen)
			{
				this.m_Icon.color = Color.white;
				this.m_GetIcon.gameObject.SetActive(false);
				this.m_PreState = CSActivityData.OpenState.NotOpen;
				this.m_Open.text = Localization.Get("Activity_NotOpen");
			}
			break;
		case CSActivityData.OpenState.Doing:
			if (this.m_PreState != CSActivityData.OpenState.Doing)
			{
				this.m_Icon.color = Color.white;
				this.m_PreState = CSActivityData.OpenState.Doing;
				this.m_Open.text = string.Empty;
			}
			// The claim icon is checked every step while the activity runs. A time-sign activity
			// shows it while its first reward's state is 0.
			if (this.m_Data.m_Type == ActivityType.TimeSign)
			{
				if (this.m_Data.m_Reward[0].m_State == 0)
				{
					this.m_GetIcon.gameObject.SetActive(true);
				}
				else
				{
					this.m_GetIcon.gameObject.SetActive(false);
				}
			}
			else
			{
				this.m_GetIcon.gameObject.SetActive(false);
			}
			break;
		case CSActivityData.OpenState.Close:
			if (this.m_PreState != CSActivityData.OpenState.Close)
			{
				this.m_Icon.color = Color.black;
				this.m_GetIcon.gameObject.SetActive(false);
				this.m_PreState = CSActivityData.OpenState.Close;
				this.m_Open.text = Localization.Get("Activity_Close");
			}
			break;
		}
	}
}
