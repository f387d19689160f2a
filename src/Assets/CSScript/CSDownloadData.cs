/*
 * Holds one download's URL, file name, version, request and counters.
 */
using UnityEngine;

public class CSDownloadData
{
    public string m_URL;
    public string m_FileName;
    public int m_Version;
	public WWW m_WWW;
    public int m_AccAmount;
    public int m_TestAmount = int.MaxValue;
}
