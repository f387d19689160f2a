// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the base of scripts (messages, coroutines, Invoke).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_OnEnabled;
        internal bool m_Started;
        internal bool m_InUpdateList;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        // Brings the messages up to date with the object's state: Awake on first activation, OnEnable/OnDisable on change.
        internal void Refresh()
        {
            if (m_Destroyed || m_GameObject == null)
            {
                return;
            }
            bool live = m_GameObject.IsLive;
            if (live && !m_Awoken)
            {
                m_Awoken = true;
                Messages.Send(this, "Awake");
                if (m_Destroyed)
                {
                    return;
                }
                live = m_GameObject.IsLive;
            }
            bool on = live && m_Enabled;
            if (on && !m_OnEnabled)
            {
                m_OnEnabled = true;
                Host.AddBehaviour(this);
                Messages.Send(this, "OnEnable");
            }
            else if (!on && m_OnEnabled)
            {
                m_OnEnabled = false;
                Messages.Send(this, "OnDisable");
            }
            if (!live)
            {
                StopAllCoroutines();
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (m_GameObject == null || !m_GameObject.IsLive || m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            m_Coroutines.Add(c);
            Host.s_Coroutines.Add(c);
            c.Resume();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, true);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = Messages.Call(this, m, value) as IEnumerator;
            return routine != null ? StartCoroutine(routine) : null;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines)
            {
                c.m_Done = true;
            }
            m_Coroutines.Clear();
        }

        public void Invoke(string methodName, float time)
        {
            Host.s_Invokes.Add(new Host.InvokeEntry(this, methodName, Time.s_Time + time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.s_Invokes.Add(new Host.InvokeEntry(this, methodName, Time.s_Time + time, repeatRate));
        }

        public void CancelInvoke()
        {
            CancelInvoke(null);
        }

        public void CancelInvoke(string methodName)
        {
            foreach (Host.InvokeEntry e in Host.s_Invokes)
            {
                if (e.Owner == this && (methodName == null || e.Method == methodName))
                {
                    e.Cancelled = true;
                }
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
