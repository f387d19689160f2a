/*
 * Singleton panel that shows s_WebUrl in a web view. A new instance closes the previous one.
 * Closing destroys the panel and then continues to the game-server login.
 */
using UnityEngine;

public class CSLoginPanel_News : MonoBehaviour
{
	public static CSLoginPanel_News s_instance;

	public static string s_WebUrl;

	[SerializeField]
	private CSWebView m_WebView;

	private void Awake()
	{
		if (s_instance != null)
		{
			s_instance.Close();
		}

		s_instance = this;
	}

	private void OnDestroy()
	{
		s_instance = null;
		this.m_WebView.Close();
	}

	private void Start()
	{
		// With no URL the panel closes at once, which still moves on to the game-server login.
		if (string.IsNullOrEmpty(s_WebUrl))
		{
			this.Close();
			return;
		}
		this.gameObject.SetActive(true);
		this.m_WebView.Show(s_WebUrl);
	}

	public void Close()
	{
		this.m_WebView.Close();
		Object.Destroy(this.gameObject);
		CSUIsManager.s_SetChildList(this.gameObject, false);
		s_instance = null;
		if (CSInterfaceLogin.s_instance != null)
		{
			CSInterfaceLogin.s_instance.LoginGmaeServer();
		}
	}
}
