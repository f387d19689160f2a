/*
 * Shows a web view of the streaming-assets file fileName or of the htmlText string, each loader
 * taking its view from CreateWebView.
 */
using UnityEngine;

public class LocalHTMLSceneManager : MonoBehaviour {
	
	public string fileName;
	public string htmlText;
	
	public void LoadFromFile () {		
		UniWebView webview = CreateWebView ();
		webview.url = UniWebViewHelper.streamingAssetURLForPath (fileName);
		webview.Load ();
		webview.Show (); 
	}
	
	public void LoadFromText () {		
		UniWebView webview = CreateWebView ();
		webview.LoadHTMLString (htmlText, null);
		webview.Show (); 
	}
	
	UniWebView CreateWebView () {
		GameObject gameObject = GameObject.Find ("WebView");
		if (gameObject == null) {
			gameObject = new GameObject ("WebView");
		}
		// Each call adds another component, even to a found object.
		UniWebView webview = gameObject.AddComponent<UniWebView> ();
        webview.toolBarShow = true;	
		return webview;
	}
}
