// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object (names, ids, Instantiate, Destroy, Find, "fake null").
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;

        internal int m_InstanceId = ++s_NextId;
        internal bool m_Destroyed;
        internal string m_Name = "";

        public string name
        {
            // A destroyed object still gives its name here; Unity throws MissingReferenceException
            // when the name of a destroyed object is read.
            get
            {
                Component c = this as Component;
                if (c != null && c.m_GameObject != null)
                {
                    return c.m_GameObject.m_Name;
                }
                return m_Name;
            }
            set
            {
                Component c = this as Component;
                if (c != null && c.m_GameObject != null)
                {
                    c.m_GameObject.m_Name = value;
                    return;
                }
                m_Name = value;
            }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return m_InstanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, false, default(Vector3), default(Quaternion));
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, true, position, rotation);
        }

        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceId = ++s_NextId;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            Host.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            Host.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            Component c = target as Component;
            if (c != null)
            {
                go = c.m_GameObject;
            }
            if (go != null)
            {
                // For an object below a root, this stub marks its whole root hierarchy to survive
                // loads; Unity only accepts root GameObjects (or their components) and warns for
                // any other.
                go.transform.root.gameObject.m_DontDestroy = true;
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = Host.FindObjects(type, false, true);
            return found.Count > 0 ? found[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsByType<T>(FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) where T : Object
        {
            // The sortMode argument is ignored here, so results come in the order the host returns
            // them; Unity sorts by instance ID when given FindObjectsSortMode.InstanceID.
            List<Object> found = Host.FindObjects(typeof(T), findObjectsInactive == FindObjectsInactive.Include, false);
            T[] result = new T[found.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (T)found[i];
            }
            return result;
        }
    }
}
