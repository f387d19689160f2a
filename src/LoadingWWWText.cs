/*
 * Downloads a text file over HTTP with retries and a timeout, then hands the shared download
 * record to a callback. A helper GameObject drives the download coroutine and destroys itself when
 * finished. Every start of a download counts one attempt on the record. Both a WWW error and a
 * 60-second stall trigger another start, until the attempt limit is reached.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSLoadingWWWText : MonoBehaviour
{
	private Action<CSDownloadData> m_LoadingCallBack;

	private CSDownloadData m_DownloadData;

	private float m_AccTime;

	public static void LoadTextFile(CSDownloadData DownloadData, Action<CSDownloadData> LoadingCallBack)
	{
		Debug.Log("Loading Text " + DownloadData.m_FileName);
		GameObject gameObject = new GameObject(DownloadData.m_FileName);
		CSLoadingWWWText cSLoadingWWWText = gameObject.AddComponent<CSLoadingWWWText>();
		if ((bool)cSLoadingWWWText)
		{
			cSLoadingWWWText.m_DownloadData = DownloadData;
			cSLoadingWWWText.m_LoadingCallBack = LoadingCallBack;
			cSLoadingWWWText.StartDownload();
		}
	}

	/// <summary>
	/// In FixedUpdate, Time.deltaTime is the fixed timestep, so the timer advances about 60 seconds
	/// of game time before it triggers a retry. StartDownload resets the timer.
	/// </summary>
	private void FixedUpdate()
	{
		m_AccTime += Time.deltaTime;
		if (m_AccTime > 60f)
		{
			Debug.Log("重新下載");
			if (CSTalkingData.s_instance != null)
			{
				CSTalkingData.s_instance.OnEvent("下載錯誤", "下載txt逾時", m_DownloadData.m_FileName);
			}
			StartDownload();
		}
	}

	public void StartDownload()
	{
		// Stopping coroutines first keeps a timed-out request from running alongside its
		// replacement.
		StopAllCoroutines();
		if (string.IsNullOrEmpty(m_DownloadData.m_URL))
        {
            Debug.Log("Don't have any file name");
            DownloadFinish();
		}
		else
		{
			m_AccTime = 0f;
			// The attempt count lives on the download record, not on this helper. For example,
			// with a limit of 3, three downloads are tried, and the fourth call finishes without
			// starting one.
			if (m_DownloadData.m_AccAmount < m_DownloadData.m_TestAmount)
			{
				m_DownloadData.m_AccAmount++;
				StartCoroutine("DoDownload");
			}
			else
			{
				// Finishing here passes on the record without storing a WWW, so the callback must
				// handle that case.
				DownloadFinish();
			}
		}
	}

	private IEnumerator DoDownload()
	{
		// The random six-digit query parameter makes each request URL unique.
		using (WWW download = new WWW(m_DownloadData.m_URL + "?abc=" + UnityEngine.Random.Range(100000, 999999).ToString()))
		{
			Debug.Log("Download " + m_DownloadData.m_URL + " (ver." + m_DownloadData.m_Version + ")");
			yield return download;
			if (download.error != null)
			{
                Debug.Log("Download " + m_DownloadData.m_FileName + " error !! " + download.error + "\n" + m_DownloadData.m_URL);
                if (CSTalkingData.s_instance != null)
				{
					CSTalkingData.s_instance.OnEvent("下載錯誤", "下載txt錯誤", m_DownloadData.m_FileName + "-" + download.error);
				}
				StartDownload();
			}
			else if (download.text == null)
			{
                Debug.Log(m_DownloadData.m_URL + "'s content is empty!");
            }
			else
			{
				m_DownloadData.m_WWW = download;
				DownloadFinish();
			}
		}
	}

	private void DownloadFinish()
	{
		if (m_LoadingCallBack != null)
		{
			m_LoadingCallBack(m_DownloadData);
			// Clearing the callback ensures it fires at most once for this helper.
			m_LoadingCallBack = null;
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
