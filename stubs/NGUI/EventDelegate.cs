// Stand-in for NGUI (EventDelegate): a handler kept in a list and called when the list is executed.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Serializable as in NGUI: a copied object keeps a target and method name (mapped to the copy), not a callback.
[System.Serializable]
public class EventDelegate : ISerializationCallbackReceiver
{
    public delegate void Callback();

    // An argument of the handler: the object, or the value of its named field or property.
    [System.Serializable]
    public class Parameter
    {
        public Object obj;
        public string field;

        public object value
        {
            get
            {
                string name = this.field;
                if (obj == null || string.IsNullOrEmpty(name))
                {
                    return obj;
                }
                // A view names an object: the field is the one of the script on it that has it.
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                GameObject go = obj as GameObject;
                object owner = go == null ? obj : (object)System.Array.Find(go.GetComponents<Component>(), c => c.GetType().GetField(name, flags) != null) ?? go;
                FieldInfo f = owner.GetType().GetField(name, flags);
                return f != null ? f.GetValue(owner) : owner.GetType().GetProperty(name).GetValue(owner);
            }
        }
    }

    [System.NonSerialized] Callback mCallback;
    MonoBehaviour mTarget;
    string mMethodName;
    Parameter[] mParameters;
    // A target outside the view, by its path among the objects shown, looked up when the click comes: a tutorial's stage
    // lies over the screen it guides, and a click on a step's box reaches the object under it, as the input finds it.
    string mTargetPath;

    // For a view, which sets mTarget and mMethodName.
    EventDelegate()
    {
    }

    // A method of a script also keeps its target and name, so a copy calls the copy's script.
    public EventDelegate(Callback call)
    {
        mCallback = call;
        mTarget = call != null ? call.Target as MonoBehaviour : null;
        mMethodName = mTarget != null ? call.Method.Name : null;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public void Execute()
    {
        if (!ReferenceEquals(mTarget, null) && mTarget == null)
        {
            // The target script was destroyed.
            return;
        }
        if (mCallback != null)
        {
            mCallback();
            return;
        }
        MonoBehaviour target = mTarget != null ? mTarget : Shown();
        if (target == null || string.IsNullOrEmpty(mMethodName))
        {
            return;
        }
        MethodInfo method = Method(target.GetType());
        if (method != null)
        {
            method.Invoke(target, mParameters == null ? null : System.Array.ConvertAll(mParameters, p => p.value));
        }
    }

    // The script with the method on the shown object at mTargetPath.
    MonoBehaviour Shown()
    {
        GameObject go = string.IsNullOrEmpty(mTargetPath) ? null : GameObject.Find(mTargetPath);
        return go == null ? null : ScriptWithMethod(go);
    }

    MonoBehaviour ScriptWithMethod(GameObject go)
    {
        return System.Array.Find(go.GetComponents<MonoBehaviour>(), b => Method(b.GetType()) != null);
    }

    // The target's method of that name taking as many arguments as the delegate has parameters.
    MethodInfo Method(System.Type type)
    {
        int count = mParameters == null ? 0 : mParameters.Length;
        for (System.Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (method.Name == mMethodName && method.GetParameters().Length == count)
                {
                    return method;
                }
            }
        }
        return null;
    }

    public void OnBeforeSerialize()
    {
    }

    // A view names the target's object: the target is the script on it that has the method, as the editor picks it.
    public void OnAfterDeserialize()
    {
        if (mTarget == null || string.IsNullOrEmpty(mMethodName) || Method(mTarget.GetType()) != null)
        {
            return;
        }
        MonoBehaviour script = ScriptWithMethod(mTarget.gameObject);
        if (script == null)
        {
            Debug.LogWarning("View: no script on " + mTarget.name + " has the method " + mMethodName);
        }
        mTarget = script ?? mTarget;
    }

    public void Clear()
    {
        mCallback = null;
        mTarget = null;
        mMethodName = null;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate del in list)
        {
            if (del != null && del.mCallback == callback)
            {
                return del;
            }
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        // A handler may change the list while it runs.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                list[i].Execute();
            }
        }
    }
}
