// Stand-in for the Unity engine (UnityEngine): Application, paths, platform, level loads (a scene holds no objects) and Quit.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Level loads are deferred: LoadLevel stores a name that LoadPendingLevel later passes to
    /// LoadNow, which destroys root objects not kept and then renames the level; the operation from
    /// LoadLevelAsync calls LoadNow itself.
    /// </summary>
    public static class Application
    {
        static string s_DataPath;
        static string s_PersistentDataPath;
        static string s_TemporaryCachePath;
        static string s_LevelName = LevelName(0);
        static string s_PendingLevel;

        // The repo's src/Assets, found from the program's folder upwards; settable (tests).
        public static string dataPath
        {
            get
            {
                if (s_DataPath == null)
                {
                    s_DataPath = FindDataPath(AppContext.BaseDirectory) ?? FindDataPath(Directory.GetCurrentDirectory())
                        ?? Path.Combine(Directory.GetCurrentDirectory(), "src", "Assets");
                }
                return s_DataPath;
            }
            set { s_DataPath = value; }
        }

        // A folder under the system temp folder; settable (tests). Created on use.
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "BoxingAngel", "persistent");
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        public static string temporaryCachePath
        {
            get
            {
                if (s_TemporaryCachePath == null)
                {
                    s_TemporaryCachePath = Path.Combine(Path.GetTempPath(), "BoxingAngel", "cache");
                }
                Directory.CreateDirectory(s_TemporaryCachePath);
                return s_TemporaryCachePath;
            }
            set { s_TemporaryCachePath = value; }
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows())
                {
                    return RuntimePlatform.WindowsPlayer;
                }
                return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        // Settable (tests: a start without internet); Host.Reset sets it back.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string loadedLevelName
        {
            get { return s_LevelName; }
        }

        // Loaded at the end of the frame, like Unity's next-frame load.
        public static void LoadLevel(string name)
        {
            s_PendingLevel = name;
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(LevelName(index));
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return new AsyncOperation(() => LoadNow(levelName));
        }

        public static void OpenURL(string url)
        {
            // Only logs the URL, unlike Unity, which opens it in the system browser.
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            // Only sets the host's quit flag and does not end the process as Unity's Quit does.
            Host.s_Quit = true;
        }

        // Scenes are not written, so level index i is named "Level<i>".
        static string LevelName(int index)
        {
            return "Level" + index;
        }

        internal static void LoadPendingLevel()
        {
            if (s_PendingLevel != null)
            {
                string name = s_PendingLevel;
                s_PendingLevel = null;
                LoadNow(name);
            }
        }

        // Destroys every object not kept with DontDestroyOnLoad.
        static void LoadNow(string name)
        {
            foreach (GameObject go in Host.s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy)
                {
                    Host.DestroyNow(go);
                }
            }
            s_LevelName = name;
        }

        internal static void ResetLevel()
        {
            s_LevelName = LevelName(0);
            s_PendingLevel = null;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        static string FindDataPath(string start)
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string assets = Path.Combine(d.FullName, "src", "Assets");
                if (Directory.Exists(assets))
                {
                    return assets;
                }
            }
            return null;
        }
    }
}
