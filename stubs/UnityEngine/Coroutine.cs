// Stand-in for the Unity engine (UnityEngine): Coroutine, a running IEnumerator of a MonoBehaviour stepped by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        readonly IEnumerator m_Routine;
        internal bool m_Done;
        object m_Wait;
        int m_Frame;
        int m_Tick;
        double m_Until;
        readonly List<Coroutine> m_Waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        // Whether what it waits on is over, in the given phase of the frame.
        internal bool Due(bool endOfFrame)
        {
            if (m_Done)
            {
                return false;
            }
            if (m_Wait is WaitForEndOfFrame)
            {
                return endOfFrame && m_Tick < Host.s_Tick;
            }
            if (endOfFrame || m_Frame >= Time.frameCount)
            {
                return false;
            }
            if (m_Wait is Coroutine)
            {
                return ((Coroutine)m_Wait).m_Done;
            }
            if (m_Wait is CustomYieldInstruction)
            {
                return !Keep((CustomYieldInstruction)m_Wait);
            }
            if (m_Wait is WaitForSeconds)
            {
                return Time.Reached(m_Until);
            }
            return true;
        }

        bool Keep(CustomYieldInstruction y)
        {
            try
            {
                return y.keepWaiting;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        // Runs the routine to its next yield and records what it waits on.
        internal void Resume()
        {
            while (!m_Done)
            {
                bool more;
                try
                {
                    more = m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (m_Done)
                {
                    return;
                }
                if (!more)
                {
                    Finish();
                    return;
                }
                object y = m_Routine.Current;
                m_Wait = y;
                m_Frame = Time.frameCount;
                m_Tick = Host.s_Tick;
                if (y is CustomYieldInstruction)
                {
                    if (!Keep((CustomYieldInstruction)y))
                    {
                        continue;
                    }
                    return;
                }
                if (y is IEnumerator)
                {
                    Coroutine child = m_Owner.StartCoroutine((IEnumerator)y);
                    if (child == null || child.m_Done)
                    {
                        continue;
                    }
                    m_Wait = child;
                    y = child;
                }
                if (y is Coroutine)
                {
                    Coroutine c = (Coroutine)y;
                    if (c.m_Done)
                    {
                        continue;
                    }
                    c.m_Waiters.Add(this);
                    return;
                }
                if (y is WaitForSeconds)
                {
                    m_Until = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
                }
                return;
            }
        }

        void Finish()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
            foreach (Coroutine w in m_Waiters.ToArray())
            {
                if (!w.m_Done && w.m_Wait == this)
                {
                    w.Resume();
                }
            }
            m_Waiters.Clear();
        }
    }
}
