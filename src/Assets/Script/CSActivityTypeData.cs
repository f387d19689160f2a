/// <summary>
/// Display settings for one activity type, such as reward and bar text, button, interface, open
/// flag and icon, plus client-side type and lock data.
/// </summary>
public class CSActivityTypeData
{
	public int m_ID;
	public string	m_ShowReward;
	public string m_ShowBar;
	public int	m_GetButton;
	public string m_Button;
	public string m_Interface;
	public int m_Open;
	public string m_Icon;
	
	//----------------------
	public string m_InterfaceSubType;
	public ActivityType	m_Type;
	public CSDatabase.LockType m_LockType;
	
	
}
