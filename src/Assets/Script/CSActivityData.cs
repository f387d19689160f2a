/*
 * Holds one activity's fields plus client-side type data, and classifies it against the data
 * center's current time.
 */
using System.Collections.Generic;



public class CSActivityData
{
	public string m_ID;
	public ActivityType	m_Type;
	public int m_OriginalType;
	public string m_Title;
	public long	m_TimeStart;
	public long	m_TimeEnd;
	public string m_Description;
	public List<CSActivityReward> m_Reward;
	public string m_Icon;
	public int m_Progress;
	public string m_TargetItem;

	public int m_Note;//0 none 1 new 2 hot
	public List<int> m_LabelNote;
	
	//==================== For Client ====================
	public CSActivityTypeData m_ActivityTypeData;
	/// <summary>
	/// Both bounds count as running: a time equal to m_TimeStart or m_TimeEnd gives Doing, and only
	/// Close, NotOpen or Doing are returned.
	/// </summary>
	public OpenState GetOpenState()
	{
		long Now = CSDataCenter.s_instance.GetNowTime();
		
		if (Now > m_TimeEnd)
		{
			return OpenState.Close;
		}
		if (Now < m_TimeStart)
		{
			return OpenState.NotOpen;
		}
		return OpenState.Doing;
	}
	
	public enum OpenState
	{
		Close = 0,
		Doing = 1,
		NotOpen = 2,
		None = 3,
		Receive = 4,
	}
	
}
