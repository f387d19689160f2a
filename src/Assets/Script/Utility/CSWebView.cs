/*
 * Opens a page inside the m_BG frame, either through BANewsText or as an embedded web view placed
 * over the frame, and Close clears both.
 */
using UnityEngine;

public class CSWebView : MonoBehaviour {

	private CSEmbedWebView m_embedWebView;
	
	[SerializeField] private UISprite m_BG;	
	
	private bool m_IsShow = false;
	private string m_URL;
	public void Show(string URL)
	{
		m_IsShow = true;
		m_URL = URL;
		Debug.Log("Open URL " + m_URL);
		UIRoot rootComponent = CSSceneManager.s_instance.m_UIRoot;
		// The frame is inset by 50 × 70 UI units, converted to screen pixels by
		// pixelSizeAdjustment and centred. For example, a 1280 × 720 screen, a 1000 × 600 frame
		// and an adjustment of 1 give a 950 × 530 area at (165, 95).
		int _PosX = (int)((Screen.width - ((m_BG.width - 50) / rootComponent.pixelSizeAdjustment)) / 2f);
		int _PosY = (int)((Screen.height - ((m_BG.height - 70) / rootComponent.pixelSizeAdjustment)) / 2f);
		int _SizeWid = (int)((m_BG.width - 50) / rootComponent.pixelSizeAdjustment);
		int _SizeHei = (int)((m_BG.height - 70) / rootComponent.pixelSizeAdjustment);
		
		int pX = _PosX;
		int pY = _PosY;
		// Open receives the right and bottom gaps rather than a size: 165 and 95 in the example
		// above.
		int pWid = Screen.width - (_PosX + _SizeWid);
		int pHei = Screen.height - (_PosY + _SizeHei);
		
		// Any web view already open is closed before the new page is shown.
		if (m_embedWebView != null)
		{
			m_embedWebView.Close();
		}

		// When BANewsText shows the page, no web view is opened.
		if ( BANewsText.Show(m_BG, m_URL) == true ) return;

        m_embedWebView = CSEmbedWebView.Open(m_URL, pX, pY, pWid, pHei);
	}
	
	public void Close()
	{		
		if (m_IsShow)
		{
			m_IsShow = false;
						
			BANewsText.Clear(m_BG);
		
			if (m_embedWebView != null)
			{
				m_embedWebView.Close();
				m_embedWebView = null;
			}
		}
	}
}
