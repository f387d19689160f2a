// Stand-in for the Unity engine (UnityEngine): what Object.Instantiate does: clones an object tree and its components' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const string GameAssembly = "Assembly-CSharp";

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null)
            {
                Object copy = original.CloneShallow();
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            GameObject source = go ?? component.m_GameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> tree = new List<GameObject>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(source, null, map, tree, pairs);
            root.m_Name = source.m_Name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            if (place)
            {
                root.m_Transform.m_LocalPosition = position;
                root.m_Transform.m_LocalRotation = rotation;
            }
            foreach (GameObject g in tree)
            {
                g.m_Asset = false;
                Host.s_Objects.Add(g);
            }
            Host.Refresh(root);
            return go != null ? root : (Object)map[component];
        }

        // The objects and components, built without messages; they get Awake/OnEnable once the whole tree is filled in.
        static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<object, object> map, List<GameObject> tree,
            List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject clone = new GameObject(source.m_Name, true);
            tree.Add(clone);
            clone.m_ActiveSelf = source.m_ActiveSelf;
            clone.tag = source.tag;
            clone.layer = source.layer;
            map[source] = clone;
            map[source.m_Transform] = clone.m_Transform;
            Transform t = clone.m_Transform;
            t.m_LocalPosition = source.m_Transform.m_LocalPosition;
            t.m_LocalRotation = source.m_Transform.m_LocalRotation;
            t.m_LocalScale = source.m_Transform.m_LocalScale;
            if (parent != null)
            {
                t.m_Parent = parent.m_Transform;
                parent.m_Transform.m_Children.Add(t);
            }
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = clone;
                clone.m_Components.Add(copy);
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                }
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                if (!child.m_Destroyed)
                {
                    CloneTree(child.m_GameObject, clone, map, tree, pairs);
                }
            }
            return clone;
        }

        static bool IsFramework(Type t)
        {
            string name = t.Assembly.GetName().Name;
            return t.Assembly == typeof(object).Assembly || name.StartsWith("System") || name.StartsWith("Microsoft");
        }

        static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        // The game's scripts follow Unity's rule (public or [SerializeField], not readonly, no delegates); the stand-ins' own state is all copied.
        static bool Copies(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsLiteral)
            {
                return false;
            }
            if (f.DeclaringType.Assembly.GetName().Name == GameAssembly)
            {
                return !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
            }
            return true;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                bool game = t.Assembly.GetName().Name == GameAssembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!Copies(f))
                    {
                        continue;
                    }
                    object value;
                    if (CopyValue(f.GetValue(from), map, out value))
                    {
                        f.SetValue(to, value);
                    }
                    else if (!game)
                    {
                        f.SetValue(to, f.GetValue(from));
                    }
                }
            }
        }

        // A handler on a component of the tree is bound to that component's clone.
        static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate single in d.GetInvocationList())
            {
                object target;
                Delegate bound = single.Target != null && map.TryGetValue(single.Target, out target)
                    ? Delegate.CreateDelegate(single.GetType(), target, single.Method) : single;
                result = Delegate.Combine(result, bound);
            }
            return result;
        }

        // A field's value in the clone: objects of the tree are mapped to their clones, lists and arrays copied element-wise,
        // [Serializable] classes deep-copied. False when the value is not one the engine copies.
        static bool CopyValue(object value, Dictionary<object, object> map, out object result)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            object mapped;
            if (map.TryGetValue(value, out mapped))
            {
                result = mapped;
                return true;
            }
            if (value is Object)
            {
                return true;
            }
            if (value is Delegate)
            {
                result = Rebind((Delegate)value, map);
                return true;
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object e;
                    CopyValue(source.GetValue(i), map, out e);
                    copy.SetValue(e, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object e;
                    CopyValue(item, map, out e);
                    copy.Add(e);
                }
                result = copy;
                return true;
            }
            if (type.IsSerializable && !IsFramework(type))
            {
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
                // A [Serializable] object met a second time maps to the copy already made, so
                // shared references stay shared in this stub; Unity serializes such plain classes
                // by value, so each field that referred to one shared instance gets its own copy
                // in the clone.
                map[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Fields))
                    {
                        object e;
                        if (Copies(f))
                        {
                            CopyValue(f.GetValue(value), map, out e);
                            f.SetValue(copy, e);
                        }
                    }
                }
                result = copy;
                return true;
            }
            return false;
        }
    }
}
