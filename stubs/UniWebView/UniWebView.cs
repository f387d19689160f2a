// Stand-in for the UniWebView plug-in (UniWebView): no web view is drawn; it keeps the page it was given and whether it is shown.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public string url;
    public bool toolBarShow;

    private string m_LoadedUrl;
    private string m_Html;
    private string m_BaseUrl;
    private bool m_Shown;

    public void Load()
    {
        m_LoadedUrl = url;
        m_Html = null;
    }

    public void LoadHTMLString(string htmlString, string baseUrl)
    {
        m_Html = htmlString;
        m_BaseUrl = baseUrl;
        m_LoadedUrl = null;
    }

    public void Show()
    {
        m_Shown = true;
    }
}
