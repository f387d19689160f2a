// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, typed key/values kept in a JSON file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_Store;
        static string s_File;

        // Loaded on first use, and again when persistentDataPath changed.
        static Store Data
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                // Preferences live in a file under persistentDataPath and are reread when that
                // path changes, which drops values set but not saved; Unity's PlayerPrefs do not
                // depend on persistentDataPath.
                if (s_Store == null || s_File != file)
                {
                    s_File = file;
                    s_Store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
                }
                return s_Store;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Data.Ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key)
        {
            float v;
            return Data.Floats.TryGetValue(key, out v) ? v : 0f;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Data.Strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.Ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            Data.Floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Data.Strings[key] = value;
        }

        public static bool HasKey(string key)
        {
            Store s = Data;
            return s.Ints.ContainsKey(key) || s.Floats.ContainsKey(key) || s.Strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Store s = Data;
            s.Ints.Remove(key);
            s.Floats.Remove(key);
            s.Strings.Remove(key);
        }

        public static void DeleteAll()
        {
            Store s = Data;
            s.Ints.Clear();
            s.Floats.Clear();
            s.Strings.Clear();
        }

        public static void Save()
        {
            Store s = Data;
            File.WriteAllText(s_File, JsonSerializer.Serialize(s));
        }

        // Unity writes the preferences when the program quits.
        internal static void SaveIfLoaded()
        {
            if (s_Store != null)
            {
                Save();
            }
        }
    }
}
