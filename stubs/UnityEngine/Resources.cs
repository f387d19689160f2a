// Stand-in for the Unity engine (UnityEngine): Resources, assets read from every "Resources" folder under Application.dataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".xml", ".bytes", ".csv" };
        static readonly string[] s_ImageExtensions = { ".png", ".jpg", ".jpeg" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static string s_FoldersOf;
        static List<string> s_Folders;

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // The first file <path>.<ext> in a Resources folder whose asset fits the type; null when there is none. One asset per file, cached.
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (string folder in Folders())
            {
                foreach (string file in Files(folder, path))
                {
                    Object asset;
                    if (!s_Cache.TryGetValue(file, out asset) || asset == null)
                    {
                        asset = LoadFile(file);
                        s_Cache[file] = asset;
                    }
                    if (asset != null && systemTypeInstance.IsInstanceOfType(asset))
                    {
                        return asset;
                    }
                }
            }
            return null;
        }

        // Assets are kept while they are cached; nothing else to free here.
        public static void UnloadUnusedAssets()
        {
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
            s_FoldersOf = null;
        }

        // A view under construction is cached first, so a field may refer back to its own prefab.
        internal static void Remember(string key, Object asset)
        {
            s_Cache[key] = asset;
        }

        static Object LoadFile(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset = null;
            if (s_TextExtensions.Contains(ext))
            {
                asset = new TextAsset(File.ReadAllBytes(file));
            }
            else if (s_ImageExtensions.Contains(ext))
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(file));
                asset = texture;
            }
            else if (ext == ".prefab")
            {
                asset = ViewLoader.Load(File.ReadAllText(file), name, file);
            }
            else if (ext == ".mat")
            {
                // A material: JSON naming its shader, { "shader": "<name>" }.
                Material material = new Material();
                using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    material.shader = Shader.Find(json.RootElement.GetProperty("shader").GetString());
                }
                asset = material;
            }
            // Files with any other extension give no asset here, so Load moves on to the next
            // file, whereas Unity also loads further kinds such as audio clips and meshes.
            if (asset != null)
            {
                asset.name = name;
            }
            return asset;
        }

        static List<string> Folders()
        {
            string root = Application.dataPath;
            if (s_FoldersOf != root)
            {
                s_FoldersOf = root;
                s_Folders = Directory.Exists(root)
                    ? Directory.EnumerateDirectories(root, "Resources", SearchOption.AllDirectories).OrderBy(d => d, StringComparer.Ordinal).ToList()
                    : new List<string>();
            }
            return s_Folders;
        }

        // Files named <path>.<any extension> under folder; names compare without case, as in Unity.
        static IEnumerable<string> Files(string folder, string path)
        {
            string[] parts = path.Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return Enumerable.Empty<string>();
            }
            string dir = folder;
            for (int i = 0; i < parts.Length - 1 && dir != null; i++)
            {
                string exact = Path.Combine(dir, parts[i]);
                dir = Directory.Exists(exact) ? exact : Directory.EnumerateDirectories(dir)
                    .FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
            }
            if (dir == null)
            {
                return Enumerable.Empty<string>();
            }
            string last = parts[parts.Length - 1];
            return Directory.EnumerateFiles(dir)
                .Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), last, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal).ToList();
        }
    }
}
