/*
 * Holds one server entry's settings (addresses, URLs, list order, version, resource data type,
 * in-app purchase callbacks and zip source), and can reset itself to defaults or produce a
 * field-by-field copy.
 */
using UnityEngine;

public class CSNetwork
{
	public int m_ID;

	public string m_Name;

	public string m_IP;

	public string m_FileIP;

	public string m_FileUrl;

	public string m_UrlNews;

	public int m_Order;

	public bool m_Connection;

	public int m_Version;

	// 資料的版本
	public CSSceneManager.ResourcesDataType m_ResourcesDataType;

	public string m_IapCallback_Android;

	public string m_IapCallback_Ios;

	public string m_ZipFileName;

	public string m_ZipFileURL;

	public string m_DDMUrl;

	/// <summary>
	/// Sets the defaults used when no server entry is found. ID -1 marks that there is no entry.
	/// m_Connection true makes OnConnectBegin open a real socket.
	/// </summary>
	public void InitNull()
	{
		m_ID = -1;
		m_Name = string.Empty;
		m_IP = string.Empty;
		m_FileIP = string.Empty;
		m_UrlNews = string.Empty;
		m_Order = 0;
		m_Connection = true;
		m_Version = 1;
		m_ResourcesDataType = CSSceneManager.ResourcesDataType.Resource;
		m_IapCallback_Android = string.Empty;
		m_IapCallback_Ios = string.Empty;
		m_ZipFileName = string.Empty;
		m_ZipFileURL = string.Empty;
		m_DDMUrl = string.Empty;
	}

	/// <summary>
	/// Copies every field into a new instance; because strings are immutable, the result does not
	/// change when this one is edited.
	/// </summary>
	public CSNetwork Copy()
	{
		var temp = new CSNetwork
		{
			m_ID = m_ID,
			m_Name = m_Name,
			m_IP = m_IP,
			m_FileIP = m_FileIP,
			m_FileUrl = m_FileUrl,
			m_UrlNews = m_UrlNews,
			m_Order = m_Order,
			m_Connection = m_Connection,
			m_Version = m_Version,
			m_ResourcesDataType = m_ResourcesDataType,
			m_IapCallback_Android = m_IapCallback_Android,
			m_IapCallback_Ios = m_IapCallback_Ios,
			m_ZipFileName = m_ZipFileName,
			m_ZipFileURL = m_ZipFileURL,
			m_DDMUrl = m_DDMUrl
		};
		return temp;
	}
}
