/*
 * Downloads one zip-named file from a URL into the temporary cache directory as a .ab file, then
 * calls back once. Each LoadZipFile call creates its own GameObject that carries the download and
 * destroys itself when finished. A FixedUpdate watchdog retries the download, or falls back to a
 * cached copy, when progress stalls. Errors take the same fallback-or-retry path.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSLoadingZip : MonoBehaviour
{
	private Action m_LoadingCallBack;

	private string m_URL;

	private string m_FileName;

	private float m_AccTime;

	public static void LoadZipFile(string URL, string FileName, Action LoadingCallBack)
	{
		GameObject gameObject = new GameObject(FileName);
		CSLoadingZip cSLoadingZip = gameObject.AddComponent<CSLoadingZip>();
		if ((bool)cSLoadingZip)
		{
			cSLoadingZip.m_URL = URL;
			cSLoadingZip.m_FileName = FileName;
			cSLoadingZip.m_LoadingCallBack = LoadingCallBack;
			cSLoadingZip.StartDownload();
		}
	}

	/// <summary>
	/// The timer is reset whenever download progress rises. After 15 seconds without progress it
	/// uses the cache if allowed, otherwise it restarts the download.
	/// </summary>
	private void FixedUpdate()
	{
		m_AccTime += Time.deltaTime;
		if (m_AccTime > 15f)
		{
			Debug.Log("重新下載");
			if (CSTalkingData.s_instance != null)
			{
				CSTalkingData.s_instance.OnEvent("下載錯誤", "下載zip逾時", m_FileName);
			}
			if (BAOffline.UseCacheAfterError(m_FileName))
			{
				DownloadFinish();
			}
			else
			{
				StartDownload();
			}
		}
	}

	public void StartDownload()
	{
		// Stops any running attempt so a retry never runs two downloads at once.
		StopAllCoroutines();
		if (string.IsNullOrEmpty(m_URL))
        {
            Debug.Log("Don't have any file name");
            DownloadFinish();
		}
		else
		{
			m_AccTime = 0f;
			StartCoroutine("DoDownload");
		}
	}

	private IEnumerator DoDownload()
	{
		string url = m_URL + m_FileName + ".zip";
        Debug.Log("Download " + url);

		// A random six-digit query value makes each request URL distinct.
		using (WWW download = new WWW(url + "?abc=" + UnityEngine.Random.Range(100000, 999999).ToString()))
		{
			float lastProgress = 0f;
			while (!download.isDone)
			{
				if (download.progress > lastProgress)
				{
					lastProgress = download.progress;
					m_AccTime = 0f;
				}
				yield return null;
			}
			if (download.error != null)
			{
                Debug.Log("Download " + m_FileName + " error !! " + download.error);
                if (CSTalkingData.s_instance != null)
				{
					CSTalkingData.s_instance.OnEvent("下載錯誤", "下載zip錯誤", m_FileName + "-" + download.error);
				}
				// On error, the cached copy ends the job if usable; otherwise the download
				// restarts.
				if (BAOffline.UseCacheAfterError(m_FileName))
				{
					DownloadFinish();
					yield break;
				}
				StartDownload();
			}
			else
            {
                Debug.Log("Download " + m_FileName + " finish !! ");
                string path = Application.temporaryCachePath + "/" + m_FileName + ".ab";
				byte[] bytes = download.bytes;
				// A write failure is reported and blocks the screen, yet DownloadFinish still
				// runs, so the callback fires either way.
				try
				{
					System.IO.File.WriteAllBytes(path, bytes);
				}
                catch (System.IO.IOException ex)
				{
					Debug.Log(ex);
					if (CSTalkingData.s_instance != null)
					{
						CSTalkingData.s_instance.OnEvent("資料儲存錯誤", "zip", ex.ToString());
					}
					CSUIsManager.BalckAndCanNotClick(ex.ToString());
				}
				DownloadFinish();
			}
		}
	}

	private void DownloadFinish()
	{
		// The callback is cleared after use, so a late watchdog tick before destruction cannot
		// invoke it twice.
		if (m_LoadingCallBack != null)
		{
			m_LoadingCallBack();
			m_LoadingCallBack = null;
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
