/*
 * Downloads a tab-separated index from the host, parses it into one record per asset bundle
 * (version, contained asset names, dependency bundle, file size), then uses that index to turn
 * asset or scene names into bundle URLs and load them through AssetBundleDownloader. Loading is
 * either asynchronous through coroutines with callbacks or by polling through LoadAsset. One
 * persistent instance is kept across scenes. Initialize must complete before lookups succeed:
 * until LoadingTextFinish builds the index, GetBundleName returns null and loads fall back to
 * default names. Download filters registered beforehand decide which bundles the parser keeps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class AssetLoader : MonoBehaviour {
    // Singleton instance.
    public static AssetLoader instance { get; private set; }
    /// <summary>
    /// The first instance becomes the singleton, survives scene loads and owns the downloader. A
    /// later instance removes only this component, not its GameObject.
    /// </summary>
    private void Awake() {
        if (instance != null) {
            Destroy(this);
        } else {
            instance = this;
            DontDestroyOnLoad(gameObject);

            m_abDownloader = new AssetBundleDownloader(m_debug);
            ResetDownloadUrl();
        }
    }
    /// <summary>
    /// Disposes the downloader and drops the reference so it is not used after the object is gone.
    /// </summary>
    private void OnDestroy() {
        m_abDownloader.Dispose();
        m_abDownloader = null;
    }
    /// <summary>
    /// Runs every frame after Update, letting the downloader evict bundles that have gone unused
    /// for a while.
    /// </summary>
    private void LateUpdate() {
        m_abDownloader.RemoveBundleForLongTimeNoAccess();
    }

    public bool m_debug = true;

    public string m_downloadHostURL;
    public string m_databaseListFile;

    private int m_defaultVersion = 0;
    private int m_Version = 0;

    public int GetVersion()
    {
        // Because zero is the sentinel, a stored value of 0 makes every call read PlayerPrefs
        // again.
        if (m_Version == 0)
        {
            m_Version = PlayerPrefs.GetInt("VersionAB", 0);
        }
        return m_Version;
    }

    public void SaveVersion()
    {
        PlayerPrefs.SetInt("VersionAB", m_Version);
        PlayerPrefs.Save();
    }

    public class AssetList {
        public int version { get; set; }
        public HashSet<string> assetNameSet { get; set; }
        public string dependency { get; set; }

        public float fileSize { get; set; }
    }

    /// <summary>
    /// True once LoadingTextFinish has built the dictionary, even an empty one; Initialize and
    /// ClearReady set it back to false.
    /// </summary>
    public bool isReady {
        get { return m_assetDatabase != null; }
    }

    private AssetBundleDownloader m_abDownloader;
    private Dictionary<string, AssetList> m_assetDatabase;
    /// <summary>
    /// Keyed by a substring of bundle names; each Filter lists the suffixes after that key that may
    /// still be downloaded.
    /// </summary>
    private Dictionary<string, Filter> m_DownloadFilterFile = new Dictionary<string, Filter>();
    /// <summary>
    /// 清除URL
    /// </summary>
    public void ClearURL()
    {
        m_downloadHostURL = string.Empty;
        m_databaseListFile = string.Empty;
    }
    /// <summary>
    /// 重設DownloadURL
    /// </summary>
    public void ResetDownloadUrl()
    {
        // Appends to whatever the field already holds, so each call adds another segment: "root"
        // becomes "root/Android/".
        char sign = Path.AltDirectorySeparatorChar;

        m_downloadHostURL += sign.ToString();
        m_downloadHostURL += "Android";
        m_downloadHostURL += sign.ToString();
    }
    /// <summary>
    /// 清除Asset資訊
    /// </summary>
    public void ClearReady()
    {
        m_assetDatabase = null;
    }

    /// <summary>
    /// Index entries store asset paths with '/' replaced by '_', so "UI/Main/Button" is looked up
    /// as "UI_Main_Button".
    /// </summary>
    private string GetAssetName(string assetPath) {
        return assetPath.Replace('/', '_');
    }

    private string GetBoundleURL(string bundleName) {
        return m_downloadHostURL + bundleName + ".ab";
    }

    /// <summary>
    /// 增加Download需要計算進來的資料
    /// </summary>
    /// <param name="Key"></param>
    /// <param name="Name"></param>
    public void AddDownloadFilterData(string Key,string Name)
    {
        print("Key" + Key + " Name" + Name);
        // Calls with an empty key or name are ignored. Adding the same name twice stores it twice.
        if (string.IsNullOrEmpty(Key) || string.IsNullOrEmpty(Name))
            return;

        if(!m_DownloadFilterFile.ContainsKey(Key))
        {
            m_DownloadFilterFile[Key] = new Filter();
            m_DownloadFilterFile[Key].Key = Key;
        }

        m_DownloadFilterFile[Key].Data.Add(Name);
        if (m_debug)
        {
            Debug.Log("Add Download Filter Data " + Key + " " + Name);
        }
    }
    /// <summary>
    /// 清除不下載檔案資訊
    /// </summary>
    public void ClearNotDownloadFilterData()
    {
        m_DownloadFilterFile.Clear();
    }
    /// <summary>
    /// 是否含有需要過濾檔案的資料
    /// </summary>
    /// <param name="bundle"></param>
    /// <returns></returns>
    private bool IsFindFilterData(string bundle)
    {
        Filter F = null;
        foreach (KeyValuePair<string, Filter> kp in m_DownloadFilterFile)
        {
            if (bundle.Contains(kp.Key))
            {
                F = kp.Value;
                break;
            }
        }

        if (F == null)
            return true;

        foreach(string B in F.Data)
        {
            if(bundle.Contains(F.Key + B))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 指定loading完成Callback
    /// </summary>
    /// <param name="LoadingTextCallback"></param>
    public void Initialize(System.Action LoadingTextCallback = null)
    {
        // With no host or list file, the callback fires at once and the current index is left as
        // it is.
        if (string.IsNullOrEmpty(m_downloadHostURL) ||
            string.IsNullOrEmpty(m_databaseListFile))
        {
            if (LoadingTextCallback != null)
                LoadingTextCallback();

            return;
        }

        CSDownloadData Data = new CSDownloadData();
        Data.m_FileName = m_databaseListFile;
        Data.m_URL = m_downloadHostURL + m_databaseListFile;

        // Clearing first makes isReady false until the text download finishes and
        // LoadingTextFinish rebuilds the index.
        m_assetDatabase = null;
        m_LoadingTextCallback = LoadingTextCallback;
        CSLoadingWWWText.LoadTextFile(Data, LoadingTextFinish);
    }

    /// <summary>
    /// 初始化Asset Bundle Loader.
    /// </summary>
    /// <param name="downloadHostURL">檔案Server網址</param>
    /// <param name="databaseListFile">遊戲用檔案</param>
    public void Initialize(string downloadHostURL, string databaseListFile) {
        // The URL is stored exactly as given; no platform folder is appended here, unlike in
        // Awake.
        m_downloadHostURL = downloadHostURL;
        m_databaseListFile = databaseListFile;

        Initialize();
    }

    /// <summary>
    /// 下載所有Asset Bundles.\n
    /// </summary>
    /// <param name="onWaiting">監聽回呼使用方法。(int result, float progress)</param>
    public void LoadAssetBundlesToLocal(System.Action<int, float> onWaiting) {
        StartCoroutine(RoutineLoadAssetBundlesToLocal(onWaiting));
    }

    /// <summary>
    /// 非同步讀取並解開相依性AssetBundle(通常是Shader相依性)
    /// </summary>
    /// <param name="bundleName">相依性AssetBundle名子</param>
    /// <param name="onLoaded">相依性AssetBundle讀取完成回呼使用方法.(bool result)</param>
    public void LoadDependentAssetBundle(string bundleName, System.Action<bool> onLoaded) {
        // Dependency bundles are always requested with the default version (0), not a version from
        // the index.
        string bundleURL = GetBoundleURL(bundleName);

        StartCoroutine(m_abDownloader.LoadDependentAssetBundle(bundleURL, m_defaultVersion, (result) => {
            if (onLoaded != null)
                onLoaded(result);
        }));
    }

    /// <summary>
    /// 非同步載入AssetBundle中的檔案.
    /// </summary>
    /// <param name="assetPath">檔案實際路徑</param>
    /// <param name="onLoaded">檔案讀取完成回呼使用方法.</param>
    public void AsyncLoadAsset(string assetPath, System.Action<Object> onLoaded) {
        AsyncLoadAsset<Object>(assetPath, onLoaded);
    }
    /// <summary>
    /// 非同步載入AssetBundle中的檔案.
    /// </summary>
    /// <typeparam name="T">材質檔類型(通常為GameObject).</typeparam>
    /// <param name="assetPath">檔案實際路徑</param>
    /// <param name="onLoaded">檔案讀取完成回呼使用方法.</param>
    /// <param name="checkDependency">是否檢查並讀取相依性AssetBundle</param>
    public void AsyncLoadAsset<T>(string assetPath, System.Action<Object> onLoaded, bool checkDependency = true) {

        // 取得資源檔名稱.
        string assetName = GetAssetName(assetPath);
        // 取得版本根目錄。
        int version = m_defaultVersion;

        // 透過資源名稱取得包含該名稱的AssetBundle名稱。
        string bundleName = GetBundleName(assetName);

        // Assets missing from the index are tried from a bundle with the asset's own name and the
        // default version.
        if (bundleName == null) {
            if (m_debug) { Debug.Log(assetName + "'s bundle is not exist in index!"); }
            bundleName = assetName;
        } else {
            // 檢查並讀取相依性AssetBundle
            if (checkDependency == true && string.IsNullOrEmpty(m_assetDatabase[bundleName].dependency) == false) {
                // Loads the dependency first, then repeats the call with checkDependency false so
                // it is not loaded again. The retry happens whether or not the dependency loaded.
                LoadDependentAssetBundle(m_assetDatabase[bundleName].dependency, (result) => {
                    AsyncLoadAsset<T>(assetPath, onLoaded, false);
                });
                return;
            }

            // 讀取version root
            version = m_assetDatabase[bundleName].version;
        }

        // 下載AssetBundle
        string bundleURL = GetBoundleURL(bundleName);
        StartCoroutine(m_abDownloader.LoadAssetBundle(bundleURL, version, (assetBundle) => {
            if (assetBundle != null) {
                if (m_debug) { Debug.Log("Loading " + assetName + " ..."); }

                // onLoaded receives null both when the bundle failed and when it does not contain
                // the asset under that name and type.
                Object asset = assetBundle.LoadAsset(assetName, typeof(T));
                if (asset != null && m_debug) { Debug.Log(asset.name + "(" + asset.GetType() + ") has loaded!"); }

                if (onLoaded != null)
                    onLoaded(asset);
            } else {
                if (onLoaded != null)
                    onLoaded(null);
            }
        }));
    }

    public void NewAsyncLoadAsset(string assetPath, System.Action<Object> onLoaded) {
        NewAsyncLoadAsset<Object>(assetPath, onLoaded);
    }

    /// <summary>
    /// Requires the index to exist, since ContainsKey is called on it. Bundles absent from the
    /// index get a null callback and are never downloaded. Nothing happens when onLoaded is null.
    /// </summary>
    public void NewAsyncLoadAsset<T>(string assetPath, System.Action<Object> onLoaded) {

        if (onLoaded == null)
            return;

        string assetName = GetAssetName(assetPath);
        string bundleName = GetBundleName(assetName);

        if (bundleName == null) {
            bundleName = assetName;
        }

        // For an unindexed asset this is true only if some bundle is literally named after the
        // asset.
        if (m_assetDatabase.ContainsKey(bundleName))
        {
            if (m_debug) { Debug.Log(assetName + " load from assetboundle"); }
            
            AsyncLoadAsset<T>(assetPath, onLoaded);
        }
        else
        {
            if (m_debug) { Debug.Log(assetName + " load from resource"); }

            onLoaded(null);
        }

    }

    /// <summary>
    /// 同步載入AssetBundle中的檔案.
    /// </summary>
    /// <param name="assetPath">檔案實際路徑</param>
    /// <param name="asset">檔案資源</param>
    /// <returns>處理結果。\n1:成功\n0:等待處理中\n-1:失敗</returns>
    public int LoadAsset(string assetPath, out Object asset) {
        // Polling form: 0 means the bundle is still downloading, so call again on a later frame
        // with the same path; 1 fills asset; -1 means failure.
        return LoadAsset<Object>(assetPath, out asset);
    }
    /// <summary>
    /// 同步載入AssetBundle中的檔案.
    /// </summary>
    /// <typeparam name="T">材質檔類型(通常為GameObject).</typeparam>
    /// <param name="assetPath">檔案實際路徑</param>
    /// <param name="asset">檔案資源</param>
    /// <returns>處理結果。\n1:成功\n0:等待處理中\n-1:失敗</returns>
    public int LoadAsset<T>(string assetPath, out Object asset) {
        // 取得資源檔名稱.
        string assetName = GetAssetName(assetPath);
        asset = null;

        // 取得版本根目錄。
        int version = m_defaultVersion;

        // 透過資源名稱取得包含該名稱的AssetBundle名稱。
        string bundleName = GetBundleName(assetName);

        if (bundleName == null) {
            if (m_debug) { Debug.Log(assetName + "'s bundle is not exist in index!"); }
            bundleName = assetName;
        } else {
            // 讀取version root
            version = m_assetDatabase[bundleName].version;
        }

        // 下載AssetBundle
        string bundleURL = GetBoundleURL(bundleName);
        AssetBundle assetBundle = null;
        float progress = 0.0f;

        int result = m_abDownloader.LoadAssetBundle(bundleURL, version, out assetBundle, out progress);

        if (result == -1) {
            if (m_debug) { Debug.Log("bundle(" + bundleName + ") loaded fail."); }
            return -1;
        } else if(result == 0) {
            if (m_debug) { Debug.Log("bundle(" + bundleName + ") has not loaded yet."); }
            return 0;
        }

        // Reached only when the downloader reported 1, so assetBundle is set; a missing asset
        // still returns -1.
        asset = assetBundle.LoadAsset(assetName,typeof(T));
        if (asset == null) {
            if (m_debug) { Debug.Log(assetPath + " not exist!"); }
            return -1;
        }

        return 1;
    }

    /// <summary>
    /// 非同步讀取AssetBundle中所有檔案.
    /// </summary>
    /// <param name="bundleName">AssetBundle名稱</param>
    /// <param name="onLoaded">AssetBundle中全部檔案讀取後的回呼方法</param>
    /// <param name="checkDependency">是否檢查並讀取相依性AssetBundle</param>
    public void AsyncLoadAllAssets(string bundleName, System.Action<Object[]> onLoaded, bool checkDependency = true) {

        // 取得版本根目錄。
        int version = m_defaultVersion;

        // The name is used directly as the bundle key, with no asset-name lookup; unknown names
        // load with the default version.
        if (m_assetDatabase.ContainsKey(bundleName)) {

            // 檢查並讀取相依性AssetBundle
            if (checkDependency == true && string.IsNullOrEmpty(m_assetDatabase[bundleName].dependency) == false) {
                LoadDependentAssetBundle(m_assetDatabase[bundleName].dependency, (result) => {
                    AsyncLoadAllAssets(bundleName, onLoaded, false);
                });
                return;
            }

            // 讀取version root
            version = m_assetDatabase[bundleName].version;
        }

        // 下載AssetBundle
        string bundleURL = GetBoundleURL(bundleName);
        StartCoroutine(m_abDownloader.LoadAssetBundle(bundleURL, version, (assetBundle) => {

            // 載入全部檔案.
            Object[] objs = null;
            if (assetBundle != null) {
                // The bundle is released right after all its assets are extracted, so it is not
                // cached for later loads.
                objs = assetBundle.LoadAllAssets();

                // LoadAllAssets之後直接解放此bundle，才不會造成大家卡卡的情形。
                m_abDownloader.ReleaseBundle(bundleURL);
            }

            // 回呼.
            if (onLoaded != null)
                onLoaded(objs);
        }));
    }

    /// <summary>
    /// 非同步讀取場景檔案.
    /// </summary>
    /// <param name="sceneName">場景名.</param>
    /// <param name="onWaiting">監聽回呼使用方法。(int result, float progress)</param>
    public void AsyncLoadScene(string sceneName, System.Action<int, float> onWaiting) {

        // 取得版本根目錄。
        int version = m_defaultVersion;

        // 透過場景名稱取得包含該名稱的AssetBundle名稱。
        string bundleName = GetBundleName(sceneName);
        if (bundleName == null) {
            if (m_debug) { Debug.Log(sceneName + "'s bundle is not exist in index!"); }
            bundleName = sceneName;
        } else {

            // 讀取version root
            version = m_assetDatabase[bundleName].version;
        }

        // 下載AssetBundle中的場景
        string bundleURL = GetBoundleURL(bundleName);
        // The download fills the first half of reported progress and scene loading the second:
        // download progress 0.6 is reported as 0.3.
        StartCoroutine(m_abDownloader.LoadAssetBundleNoCache(bundleURL, version, (result, progress, assetBundle) => {
            if (result == -1) {
                if (onWaiting != null)
                    onWaiting(-1, progress * 0.5f);
                return;
            }

            if (result == 0) {
                if (onWaiting != null)
                    onWaiting(0, progress * 0.5f);
                return;
            }

            // 讀取場景
            StartCoroutine(RoutineLoadScene(sceneName, assetBundle, onWaiting));
        }));
    }

    /// <summary>
    /// 透過AssetBundle檔案名稱，取得包含此assetName的AssetBundle名稱.
    /// </summary>
    /// <param name="assetName">檔案名稱</param>
    /// <returns>找到的AssetBundle名稱，不存在的話為null.</returns>
    public string GetBundleName(string assetName) {

        // Linear scan returning the first bundle in dictionary order whose set holds the name;
        // null when the index is not built or no bundle matches.
        if (m_assetDatabase != null) {
            foreach (KeyValuePair<string, AssetList> item in m_assetDatabase) {
                if (item.Value.assetNameSet.Contains(assetName))
                    return item.Key;
            }
        }

        return null;
    }
    /// <summary>
    /// Sum of every indexed bundle's listed size, in the index's own unit; 0 before the index
    /// exists.
    /// </summary>
    public float GetBundleFileSizeOfAll()
    {
        float FileSize = 0.0f;
        if (m_assetDatabase != null)
        {
            foreach (AssetList item in m_assetDatabase.Values)
            {
                FileSize += item.fileSize;
            }
        }

        return FileSize;
    }
    /// <summary>
    /// 下載每個BundleAsset.
    /// </summary>
    /// <param name="onWaiting">單一bundle下載回呼:\n參數(int result, float progress)</param>
    /// <returns></returns>
    private IEnumerator RoutineLoadAssetBundlesToLocal(System.Action<int, float> onWaiting) {
        // 計算loading數量
        int amount = m_assetDatabase.Count;
        foreach (KeyValuePair<string, AssetList> item in m_assetDatabase) {
            if (!string.IsNullOrEmpty(item.Value.dependency))
                ++amount;
        }

        string bundleURL = null;
        float count = 0.0f;

        foreach (KeyValuePair<string, AssetList> item in m_assetDatabase) {

            // 先下載依賴檔案.
            if (!string.IsNullOrEmpty(item.Value.dependency)) {

                bundleURL = m_downloadHostURL + item.Value.dependency + ".ab";
                // Each yield waits for that download to finish, so bundles are fetched one at a
                // time, each dependency before its bundle.
                yield return StartCoroutine(m_abDownloader.PreLoadAssetBundle(bundleURL, item.Value.version, (result, progress) => {

                    if (onWaiting != null) {
                        // Progress is the finished steps plus the current fraction: count 2,
                        // progress 0.5, amount 4 gives 0.625. count advances only on result 1 and
                        // only when onWaiting is set.
                        onWaiting(0, (count + progress) / (float)amount);
                        if (result == 1)
                            ++count;
                    }
                }));
            }

            // 下載檔案.
            bundleURL = m_downloadHostURL + item.Key + ".ab";
            yield return StartCoroutine(m_abDownloader.PreLoadAssetBundle(bundleURL, item.Value.version, (result, progress) => {

                if (onWaiting != null) {
                    onWaiting(0, (count + progress) / (float)amount);
                    if (result == 1)
                        ++count;
                }
            }));
        }

        // The final (1, 1.0) is sent after the loop even if individual downloads failed.
        if (onWaiting != null)
            onWaiting(1, 1.0f);
    }

    private IEnumerator RoutineLoadScene(string sceneName, AssetBundle assetBundle, System.Action<int, float> onWaiting) {

        // With activation held back, Unity stops loading at 0.9 progress, so the loop exits there;
        // 0.9 is reported as 0.95.
        AsyncOperation ao = Application.LoadLevelAsync(sceneName);
        ao.allowSceneActivation = false;

        // 等待loading.
        while (ao.progress < 0.9f) {
            if (onWaiting != null)
                onWaiting(0, 0.5f + ao.progress * 0.5f);

            yield return null;
        }
        if (onWaiting != null)
            onWaiting(1, 1.0f);

        // 進場景.
        yield return null;
        ao.allowSceneActivation = true;

        //解除載入的AssetBundle資源	
        //參數為false時，會將記憶體中的Image與Mesh拿掉
        //參數為false或true，遊戲中的物件(已載入的Image)都並不會受影響
        //但如果參數設為true，會導致切換場景時，某些Shader出現Pink的問題
        //會避免此問題，當離開該場景時，使用false解除AssetBundle資源
        assetBundle.Unload(false);
    }

    /// <summary>
    /// 讀取完網址、Bundle資訊
    /// </summary>
    /// <param name="Data"></param>
    private void LoadingTextFinish(CSDownloadData Data)
    {
        // A failed text download returns without building the index or calling the callback, so
        // isReady stays false.
        if (Data.m_WWW == null)
            return;

        string[] lines = null;
        char[] split1 = new char[2] { '\n', '\r' };
        char[] split2 = new char[1] { '\t' };

        // Splitting on both '\n' and '\r' with empty entries removed handles LF and CRLF files and
        // skips blank lines.
        lines = Data.m_WWW.text.Split(split1, System.StringSplitOptions.RemoveEmptyEntries);

        m_assetDatabase = new Dictionary<string, AssetList>();
        if (lines != null && lines.Length > 0) {
            string bundleName = null;
            int version = 0;
            HashSet<string> nameSet = null;
            string dependency = null;
            float FileSize = 0.0f;

            bool IsAdd = true;
            // Each line is a tab-separated tag and value. "@bundle" starts a new record and
            // commits the previous one. The following "@version", "@asset"/"@scene" and
            // "@dependent_bundle" lines fill the current record. The last record is committed
            // after the loop. A malformed number or missing value column throws.
            for (int j = 0; j < lines.Length; ++j) {
                {
                    string[] data = lines[j].Split(split2);

                    // Applies even inside filtered-out bundles, since it is checked before IsAdd.
                    if (data[0] == "@default_version")
                    {
                        m_Version = int.Parse(data[1]);
                    }
                    else if (data[0] == "@bundle") {

                        // version is not reset between bundles, so a bundle without its own
                        // "@version" line inherits the previous one. A repeated bundle name makes
                        // Add throw.
                        if (!string.IsNullOrEmpty(bundleName))
                            m_assetDatabase.Add(bundleName, new AssetList() { version = version, assetNameSet = nameSet, dependency = dependency,fileSize = FileSize });

                        bundleName = data[1];
                        dependency = null;
                        FileSize = 0.0f;
                        if(data.Length > 2)
                        {
                            FileSize = float.Parse(data[2]);
                        }

                        // Only the language bundle gets a suffix: "Prefab_UIs" with s_Language
                        // "en" becomes "Prefab_UIs_en". Filters then test the suffixed name.
                        if (s_Language != null && bundleName == s_languageAB)
                            bundleName = bundleName + "_" + s_Language;

                        IsAdd = IsFindFilterData(bundleName);
                        if (m_debug)
                        {
                            Debug.Log(bundleName + " IsAdd :" + IsAdd);
                        }
                        if (IsAdd)
                        {
                            //要下載的檔案才會加入此hash表
                            nameSet = new HashSet<string>();
                        }
                        else
                        {
                            // A null name keeps this bundle from being committed, and IsAdd false
                            // skips all of its lines.
                            bundleName = null;
                            nameSet = null;
                        }
                    }

                    //要下載的檔案才會parse
                    if (IsAdd)
                    {
                        if (data[0] == "@version") {
                            version = int.Parse(data[1]);
                        }
                        else if (data[0] == "@scene" || data[0] == "@asset") {
                            nameSet.Add(data[1]);
                            if (m_debug) { Debug.Log("Adding " + data[1] + " to index!"); }
                        }
                        else if (data[0] == "@dependent_bundle") {
                            dependency = data[1];
                        }
                    }
                }
            }
            if (!string.IsNullOrEmpty(bundleName))
                m_assetDatabase.Add(bundleName, new AssetList() { version = version, assetNameSet = nameSet, dependency = dependency,fileSize = FileSize });
        }

        if (m_debug) { Debug.Log("AssetLoader initialized!"); }

        if (m_LoadingTextCallback != null)
            m_LoadingTextCallback();
    }
    /// <summary>
    /// 兩端版本是否吻合，吻合不需要重下載
    /// </summary>
    /// <returns></returns>
    public float CheckDownloadFileSize()
    {
        float Size = 0.0f;
        if (m_assetDatabase != null)
        {
            foreach (KeyValuePair<string, AssetList> item in m_assetDatabase)
            {
                if (m_abDownloader.GetBundleVersionByName(item.Key) != item.Value.version)
                {
                    Size += item.Value.fileSize;
                }
            }
        }

        return Size;
    }

    public void ClearBundleVersion()
    {
        m_abDownloader.ClearBundleVersion();
    }

    /// <summary>
    /// The one bundle whose name gets "_" plus s_Language appended while parsing.
    /// </summary>
    public static string s_languageAB = "Prefab_UIs";

    /// <summary>
    /// Null leaves the language bundle name unchanged.
    /// </summary>
    public static string s_Language;
    private System.Action m_LoadingTextCallback;
    /// <summary>
    /// Key is matched as a substring of bundle names; Data holds the allowed names that follow the
    /// key.
    /// </summary>
    public class Filter
    {
        public string Key;
        public System.Collections.ArrayList Data = new System.Collections.ArrayList();
    }
}
