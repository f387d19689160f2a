using UnityEngine;

// The embedded web view of the news page, over the web-view plug-in. The margins are those of the page frame (left, top,
// right, bottom, in pixels); the plug-in of this build draws nothing, so only the page is kept.
public class CSEmbedWebView
{
	private GameObject m_Object;

	public static CSEmbedWebView Open(string url, int left, int top, int right, int bottom)
	{
		CSEmbedWebView view = new CSEmbedWebView();
		view.m_Object = new GameObject("CSEmbedWebView");
		UniWebView webView = view.m_Object.AddComponent<UniWebView>();
		webView.url = url;
		webView.Load();
		webView.Show();
		return view;
	}

	public void Close()
	{
		Object.Destroy(m_Object);
		m_Object = null;
	}
}
