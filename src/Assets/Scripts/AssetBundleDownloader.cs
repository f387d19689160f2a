using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

// AssetLoader's bundle engine: downloads bundles over WWW into the cache folder (each file with the version it was
// downloaded for), loads them as AssetBundles, and unloads a loaded bundle nobody has asked for in a while.
public class AssetBundleDownloader : IDisposable {
    // Seconds a loaded bundle stays loaded after it was last asked for.
    private const float KeepLoadedTime = 60.0f;

    private class LoadedBundle {
        public AssetBundle bundle;
        public float lastAccessTime;
        // A dependency (shaders) of other bundles stays loaded.
        public bool dependent;
    }

    private bool m_debug;
    private string m_cachePath;
    private Dictionary<string, int> m_versions = new Dictionary<string, int>();
    private Dictionary<string, LoadedBundle> m_loaded = new Dictionary<string, LoadedBundle>();
    private Dictionary<string, WWW> m_downloading = new Dictionary<string, WWW>();

    public AssetBundleDownloader(bool debug) {
        m_debug = debug;
        m_cachePath = Path.Combine(Application.temporaryCachePath, "AssetBundles");
        Directory.CreateDirectory(m_cachePath);

        if (File.Exists(GetVersionFile())) {
            foreach (string line in File.ReadAllLines(GetVersionFile())) {
                string[] data = line.Split('\t');
                m_versions[data[0]] = int.Parse(data[1]);
            }
        }
    }

    public void Dispose() {
        foreach (WWW www in m_downloading.Values)
            www.Dispose();
        m_downloading.Clear();

        foreach (LoadedBundle item in m_loaded.Values)
            item.bundle.Unload(false);
        m_loaded.Clear();
    }

    // Downloads the bundle into the cache unless this version is there. (result, progress): 0 downloading, 1 done, -1 failed.
    public IEnumerator PreLoadAssetBundle(string url, int version, Action<int, float> onWaiting) {
        if (IsCached(url, version)) {
            onWaiting(1, 1.0f);
            yield break;
        }

        if (m_debug) { Debug.Log("Downloading " + url + " (version " + version + ")"); }
        WWW www = new WWW(url);
        while (!www.isDone) {
            onWaiting(0, 0.0f);
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error)) {
            if (m_debug) { Debug.Log(url + " download failed: " + www.error); }
            onWaiting(-1, 0.0f);
            yield break;
        }

        SaveToCache(url, version, www.bytes);
        onWaiting(1, 1.0f);
    }

    // Loads the bundle, downloading it first when the cache lacks this version; null when that fails.
    public IEnumerator LoadAssetBundle(string url, int version, Action<AssetBundle> onLoaded) {
        int result = 1;
        if (!m_loaded.ContainsKey(url)) {
            yield return PreLoadAssetBundle(url, version, (r, progress) => { result = r; });
        }

        onLoaded(result == 1 ? Open(url) : null);
    }

    // The same, polled: each call looks at the download. 1 loaded, 0 still downloading, -1 failed.
    public int LoadAssetBundle(string url, int version, out AssetBundle assetBundle, out float progress) {
        assetBundle = null;
        progress = 0.0f;

        if (!m_loaded.ContainsKey(url) && !IsCached(url, version)) {
            WWW www;
            if (!m_downloading.TryGetValue(url, out www)) {
                if (m_debug) { Debug.Log("Downloading " + url + " (version " + version + ")"); }
                m_downloading[url] = new WWW(url);
                return 0;
            }
            if (!www.isDone)
                return 0;

            m_downloading.Remove(url);
            if (!string.IsNullOrEmpty(www.error)) {
                if (m_debug) { Debug.Log(url + " download failed: " + www.error); }
                return -1;
            }
            SaveToCache(url, version, www.bytes);
        }

        assetBundle = Open(url);
        progress = 1.0f;
        return 1;
    }

    // Loads a bundle others depend on; it stays loaded.
    public IEnumerator LoadDependentAssetBundle(string url, int version, Action<bool> onLoaded) {
        AssetBundle assetBundle = null;
        yield return LoadAssetBundle(url, version, (bundle) => { assetBundle = bundle; });

        if (assetBundle != null)
            m_loaded[url].dependent = true;

        onLoaded(assetBundle != null);
    }

    // Downloads and loads the bundle past the cache (a scene's), without keeping it: the caller unloads it.
    public IEnumerator LoadAssetBundleNoCache(string url, int version, Action<int, float, AssetBundle> onWaiting) {
        if (m_debug) { Debug.Log("Downloading " + url + " without cache"); }
        WWW www = new WWW(url);
        while (!www.isDone) {
            onWaiting(0, 0.0f, null);
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error)) {
            if (m_debug) { Debug.Log(url + " download failed: " + www.error); }
            onWaiting(-1, 0.0f, null);
            yield break;
        }

        onWaiting(1, 1.0f, AssetBundle.LoadFromMemory(www.bytes));
    }

    public void ReleaseBundle(string url) {
        LoadedBundle item;
        if (m_loaded.TryGetValue(url, out item)) {
            item.bundle.Unload(false);
            m_loaded.Remove(url);
        }
    }

    // The version of the bundle in the cache, -1 when it is not there.
    public int GetBundleVersionByName(string bundleName) {
        int version;
        if (m_versions.TryGetValue(bundleName, out version))
            return version;
        return -1;
    }

    // Forgets the cached versions: every bundle is downloaded again.
    public void ClearBundleVersion() {
        m_versions.Clear();
        File.Delete(GetVersionFile());
    }

    public void RemoveBundleForLongTimeNoAccess() {
        List<string> expired = new List<string>();
        foreach (KeyValuePair<string, LoadedBundle> item in m_loaded) {
            if (!item.Value.dependent && Time.realtimeSinceStartup - item.Value.lastAccessTime > KeepLoadedTime)
                expired.Add(item.Key);
        }

        foreach (string url in expired) {
            if (m_debug) { Debug.Log("Unloading " + url + ", not used for " + KeepLoadedTime + "s"); }
            ReleaseBundle(url);
        }
    }

    private AssetBundle Open(string url) {
        LoadedBundle item;
        if (!m_loaded.TryGetValue(url, out item)) {
            AssetBundle bundle = AssetBundle.LoadFromMemory(File.ReadAllBytes(GetCacheFile(url)));
            if (bundle == null)
                return null;
            item = new LoadedBundle();
            item.bundle = bundle;
            m_loaded[url] = item;
        }
        item.lastAccessTime = Time.realtimeSinceStartup;
        return item.bundle;
    }

    private bool IsCached(string url, int version) {
        return GetBundleVersionByName(GetBundleName(url)) == version && File.Exists(GetCacheFile(url));
    }

    private void SaveToCache(string url, int version, byte[] bytes) {
        File.WriteAllBytes(GetCacheFile(url), bytes);
        m_versions[GetBundleName(url)] = version;

        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, int> item in m_versions)
            lines.Add(item.Key + "\t" + item.Value);
        File.WriteAllLines(GetVersionFile(), lines);
    }

    private string GetBundleName(string url) {
        return Path.GetFileNameWithoutExtension(url);
    }

    private string GetCacheFile(string url) {
        return Path.Combine(m_cachePath, GetBundleName(url) + ".ab");
    }

    private string GetVersionFile() {
        return Path.Combine(m_cachePath, "version.txt");
    }
}
