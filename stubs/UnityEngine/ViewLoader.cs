// Stand-in for the Unity engine (UnityEngine): the view loader, which turns a view (a .prefab file holding JSON, see DESIGN.md "Views") into a GameObject tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class ViewLoader
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly string[] s_Assemblies = { "Assembly-CSharp", "Assembly-CSharp-firstpass", "UnityEngine" };
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        // Builds the tree as an asset: its scripts get no messages until it is instantiated.
        internal static GameObject Load(string json, string name, string cacheKey)
        {
            JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(json, options))
            {
                List<KeyValuePair<object, JsonElement>> members = new List<KeyValuePair<object, JsonElement>>();
                GameObject root = Build(doc.RootElement, null, name, members);
                Resources.Remember(cacheKey, root);
                foreach (KeyValuePair<object, JsonElement> m in members)
                {
                    // Components that implement ISerializationCallbackReceiver get no
                    // OnAfterDeserialize call from this loader, unlike Unity, which calls it after
                    // deserializing a MonoBehaviour. Here only nested plain objects built in
                    // Convert get that call.
                    SetMembers(m.Key, m.Value, root);
                }
                return root;
            }
        }

        static GameObject Build(JsonElement e, GameObject parent, string defaultName, List<KeyValuePair<object, JsonElement>> members)
        {
            JsonElement v;
            string name = e.TryGetProperty("name", out v) ? v.GetString() : defaultName;
            GameObject go = new GameObject(name, true);
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent.m_Transform;
                parent.m_Transform.m_Children.Add(go.m_Transform);
            }
            if (e.TryGetProperty("active", out v))
            {
                go.m_ActiveSelf = v.GetBoolean();
            }
            if (e.TryGetProperty("components", out v))
            {
                foreach (JsonProperty p in v.EnumerateObject())
                {
                    Type type = FindComponentType(p.Name);
                    if (type == null)
                    {
                        Debug.LogError("View " + defaultName + ": no component type " + p.Name);
                        continue;
                    }
                    members.Add(new KeyValuePair<object, JsonElement>(go.AddComponent(type), p.Value));
                }
            }
            if (e.TryGetProperty("children", out v))
            {
                foreach (JsonElement child in v.EnumerateArray())
                {
                    Build(child, go, "GameObject", members);
                }
            }
            return go;
        }

        static Type FindComponentType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found) && found != null)
            {
                return found;
            }
            // The game's assemblies by name, loaded if no type of theirs was used yet.
            IEnumerable<Assembly> ordered = s_Assemblies.Select(LoadAssembly).Where(a => a != null).Concat(AppDomain.CurrentDomain.GetAssemblies());
            foreach (Assembly a in ordered)
            {
                Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name) ?? a.GetType("UnityEngine.UI." + name);
                if (t != null && typeof(Component).IsAssignableFrom(t))
                {
                    found = t;
                    break;
                }
            }
            s_Types[name] = found;
            return found;
        }

        static Assembly LoadAssembly(string name)
        {
            try
            {
                return Assembly.Load(name);
            }
            catch (System.IO.IOException)
            {
                return null;
            }
        }

        // Sets each named field (any access level, base classes too), or else a public settable property.
        static void SetMembers(object target, JsonElement values, GameObject root)
        {
            Type type = target.GetType();
            foreach (JsonProperty p in values.EnumerateObject())
            {
                FieldInfo field = FindField(type, p.Name);
                // Unity's serializer never sets properties and skips private fields that lack
                // SerializeField. This loader sets any field it finds by name, at any access
                // level, and falls back to a public writable property.
                PropertyInfo property = field == null ? type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public) : null;
                Type memberType = field != null ? field.FieldType : property != null && property.CanWrite ? property.PropertyType : null;
                if (memberType == null)
                {
                    Debug.LogWarning("View " + root.name + ": " + type.Name + " has no field " + p.Name);
                    continue;
                }
                object value = Convert(p.Value, memberType, root);
                if (field != null)
                {
                    field.SetValue(target, value);
                }
                else
                {
                    property.SetValue(target, value);
                }
            }
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Fields);
                if (f != null)
                {
                    return f;
                }
            }
            return null;
        }

        // A JSON value read by the member's type.
        static object Convert(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                // A JSON null leaves a class-typed member (an array, a list or a plain class)
                // null. Unity's serializer never keeps null for such a serializable field and
                // gives it an empty or new instance instead.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Reference(v.GetString(), type, root);
            }
            if (type.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            }
            if (type == typeof(bool))
            {
                return v.GetBoolean();
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return System.Convert.ChangeType(v.GetDecimal(), type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray)
            {
                JsonElement[] items = v.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(Convert(items[i], type.GetElementType(), root), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in v.EnumerateArray())
                {
                    list.Add(Convert(item, type.GetGenericArguments()[0], root));
                }
                return list;
            }
            object value = Activator.CreateInstance(type, true);
            if (v.ValueKind == JsonValueKind.Array && type.IsValueType)
            {
                // A struct such as Vector3 or Color as a list of its fields in order.
                FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray())
                {
                    if (i < fields.Length)
                    {
                        fields[i].SetValue(value, Convert(item, fields[i].FieldType, root));
                    }
                    i++;
                }
                return value;
            }
            SetMembers(value, v, root);
            ISerializationCallbackReceiver receiver = value as ISerializationCallbackReceiver;
            if (receiver != null)
            {
                receiver.OnAfterDeserialize();
            }
            return value;
        }

        // "@path" is another resource; any other text a path under the view's root ("" is the root itself).
        static Object Reference(string path, Type type, GameObject root)
        {
            if (path == null)
            {
                return null;
            }
            if (path.StartsWith("@"))
            {
                bool component = typeof(Component).IsAssignableFrom(type);
                Object asset = Resources.Load(path.Substring(1), component ? typeof(GameObject) : type);
                if (asset == null)
                {
                    Debug.LogWarning("View " + root.name + ": no resource " + path);
                    return null;
                }
                return component ? ((GameObject)asset).GetComponent(type) : asset;
            }
            Transform t = path.Length == 0 ? root.m_Transform : root.m_Transform.Find(path);
            Object found = null;
            if (t != null)
            {
                found = type == typeof(GameObject) ? t.m_GameObject : type.IsAssignableFrom(typeof(GameObject)) ? t.m_GameObject
                    : typeof(Component).IsAssignableFrom(type) ? t.m_GameObject.GetComponent(type) : null;
            }
            if (found == null)
            {
                Debug.LogWarning("View " + root.name + ": nothing of type " + type.Name + " at " + path);
            }
            return found;
        }
    }
}
