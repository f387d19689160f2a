/*
 * Fills one activity banner with title, badge icon and date range, and opens the activity
 * interface when clicked.
 */
using UnityEngine;

public class CSActivityItem : MonoBehaviour 
{
	public UISprite m_BG;
	[SerializeField]UISprite m_Icon;
	[SerializeField]UILabel m_Title;
	[SerializeField]UILabel m_Time;
	
	CSActivityData m_Data;
	
	public void SetData(CSActivityData Data)
	{
		m_Data = Data;
		
		m_Title.text = m_Data.m_Title;
		
		// Any note value other than 1 or 2 falls back to the type data's icon, so
		// m_ActivityTypeData must be set then.
		if (m_Data.m_Note == 1)//1 new 2 hot 
		{
			m_Icon.spriteName = "bounsshow016";
		}
		else if (m_Data.m_Note == 2)
		{
			m_Icon.spriteName = "bounsshow015";
		}
		else
		{
			m_Icon.spriteName = m_Data.m_ActivityTypeData.m_Icon;
		}
		
		
		System.DateTime StartTime = CSCommonFunctionScript.GetTime(m_Data.m_TimeStart);
		System.DateTime EndTime = CSCommonFunctionScript.GetTime(m_Data.m_TimeEnd);
		
		// Parts are not zero-padded: a start of 5 March and an end of 12 April in year Y print as
		// Y.3.5-Y.4.12.
		string TimeLabel =	StartTime.Year.ToString()+"."+
							StartTime.Month.ToString()+"."+
							StartTime.Day.ToString()+"-"+
							EndTime.Year.ToString()+"."+
							EndTime.Month.ToString()+"."+
							EndTime.Day.ToString();
		m_Time.text = TimeLabel;
	}

	public void OnClick()
	{
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
		CSUIsManager.s_LoadChildUI("InterfaceActivity", null );
	}

}
