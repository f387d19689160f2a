// Stand-in for the Unity engine (UnityEngine): how the engine finds and calls a script's message methods (by name, any access level, cached per type).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Cache = new Dictionary<(Type, string, bool), MethodInfo>();

        // The method named name declared on type or a base below MonoBehaviour, taking no parameter (or one, when allowArg).
        internal static MethodInfo Find(Type type, string name, bool allowArg)
        {
            (Type, string, bool) key = (type, name, allowArg);
            MethodInfo found;
            if (s_Cache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (count == 0 || (allowArg && count == 1))
                    {
                        found = m;
                        if (count == 0)
                        {
                            break;
                        }
                    }
                }
            }
            s_Cache[key] = found;
            return found;
        }

        // Calls a message; an exception thrown by the script is logged, as Unity does. Returns what the method returned.
        internal static object Call(MonoBehaviour target, MethodInfo method, object arg)
        {
            try
            {
                object[] args = method.GetParameters().Length == 1 ? new object[] { arg } : null;
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void Send(MonoBehaviour target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, false);
            if (m == null)
            {
                return;
            }
            IEnumerator routine = Call(target, m, null) as IEnumerator;
            if (routine != null)
            {
                target.StartCoroutine(routine);
            }
        }
    }
}
