using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;

// The news page is an embedded web page. Where this build has a web view (the
// Android EmbedWebView) the game uses that instead; everywhere else this fetches
// the page, turns its HTML into plain text, and shows it in a label inside the
// page frame.
public static class BANewsText
{
    const string LabelName = "BANewsText";

    // True on a platform where the game's own web view works.
    public static bool NativeAvailable
    {
        get { return Application.platform == RuntimePlatform.Android && BAPortJava.Has("com.childhood.unity.EmbedWebView"); }
    }

    // True when it handled the page. Otherwise the caller falls back to the web view.
    public static bool Show(UIWidget frame, string url)
    {
        if (NativeAvailable) return false;
        if (frame == null || string.IsNullOrEmpty(url)) return true;

        Clear(frame);
        MonoBehaviour runner = frame.GetComponentInParent<MonoBehaviour>();
        (runner != null ? runner : frame).StartCoroutine(Fetch(frame, url));
        return true;
    }

    public static void Clear(UIWidget frame)
    {
        if (frame == null) return;
        Transform old = frame.transform.Find(LabelName);
        if (old != null) Object.Destroy(old.gameObject);
    }

    static IEnumerator Fetch(UIWidget frame, string url)
    {
        string text;
        using (UnityWebRequest req = UnityWebRequest.Get(url))
        {
            req.timeout = 10;
            yield return req.SendWebRequest();
            text = req.result == UnityWebRequest.Result.Success
                ? HtmlToText(req.downloadHandler.text)
                : "(No se pudieron cargar las noticias)";
        }
        if (frame == null) yield break;
        Clear(frame);

        // Reuse the game's own font, so the news looks like the rest of the UI.
        UILabel template = FindTemplateLabel();

        GameObject go = new GameObject(LabelName);
        go.layer = frame.gameObject.layer;
        go.transform.parent = frame.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;

        UILabel label = go.AddComponent<UILabel>();
        if (template != null)
        {
            label.trueTypeFont = template.trueTypeFont;
            label.bitmapFont = template.bitmapFont;
        }
        label.fontSize = 28;
        label.color = new Color(0.12f, 0.12f, 0.16f);
        label.alignment = NGUIText.Alignment.Left;
        label.pivot = UIWidget.Pivot.TopLeft;
        label.overflowMethod = UILabel.Overflow.ResizeHeight;
        label.width = Mathf.Max(200, frame.width - 100);
        label.spacingY = 6;
        label.depth = frame.depth + 5;
        label.text = text;

        Vector3[] c = frame.localCorners; // bottom-left, top-left, top-right, bottom-right
        go.transform.localPosition = new Vector3(c[1].x + 50f, c[1].y - 40f, 0f);

        Debug.Log("[BAPort] noticias como texto (" + text.Length + " caracteres)");
    }

    static UILabel FindTemplateLabel()
    {
        UILabel any = null;
        UILabel[] all = Object.FindObjectsByType<UILabel>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].trueTypeFont != null) return all[i];
            if (any == null && all[i].bitmapFont != null) any = all[i];
        }
        return any;
    }

    public static string HtmlToText(string html)
    {
        if (string.IsNullOrEmpty(html)) return "";

        // Drop scripts and styles, keep the blocks as lines.
        string t = Regex.Replace(html, "<(script|style)[^>]*>.*?</\\1>", "",
                                 RegexOptions.Singleline | RegexOptions.IgnoreCase);
        t = Regex.Replace(t, "<\\s*(br|/p|/div|/h[1-6]|/li|/tr)\\s*/?>", "\n", RegexOptions.IgnoreCase);
        t = Regex.Replace(t, "<\\s*li[^>]*>", "- ", RegexOptions.IgnoreCase);
        t = Regex.Replace(t, "<[^>]+>", "");

        t = t.Replace("&nbsp;", " ").Replace("&amp;", "&").Replace("&lt;", "<")
             .Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&#39;", "'");

        t = Regex.Replace(Regex.Replace(t, "[ \\t]+\\n", "\n"), "\\n{3,}", "\n\n");
        return t.Trim();
    }
}
