// 本機記錄的帳號 (PlayerPrefs "Account_i": acc,pwd,type,net,name), kept by CSDataManager
public class CSAccount
{
	public string	m_Key;
	public string	m_Account;
	public string	m_Password;
	public int		m_Type;
	public int		m_NetworkId;
	public string	m_Name;

	// 帳號類型 (m_Type)
	public enum eType
	{
		OPEN_UDID = 0,		// 快速登入(未綁定)
		CUSTOMER = 1,		// 帳號密碼
		FB,
		GOOGLE,
		IOS_GAMECENTER,
	}
}
