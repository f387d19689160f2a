// Stand-in for the UniWebView plug-in (UniWebViewHelper): the file URL of a StreamingAssets file, as on desktop.
using System.IO;
using UnityEngine;

public class UniWebViewHelper
{
    public static string streamingAssetURLForPath(string path)
    {
        return "file://" + Path.Combine(Application.dataPath, "StreamingAssets", path);
    }
}
