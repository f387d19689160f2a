// Stand-in for the Unity engine (UnityEngine): AsyncOperation, a yieldable background operation (a scene load here).
using System;

namespace UnityEngine
{
    public class AsyncOperation : CustomYieldInstruction
    {
        readonly Action m_Activate;
        bool m_Done;
        bool m_AllowSceneActivation = true;

        internal AsyncOperation()
        {
        }

        // A scene load: the scene is ready at once (90 %); activate runs once activation is allowed and the operation is looked at.
        internal AsyncOperation(Action activate)
        {
            m_Activate = activate;
        }

        public bool allowSceneActivation
        {
            get { return m_AllowSceneActivation; }
            set
            {
                m_AllowSceneActivation = value;
                Step();
            }
        }

        public virtual bool isDone
        {
            get
            {
                Step();
                return m_Done;
            }
        }

        public virtual float progress { get { return isDone ? 1f : 0.9f; } }

        public override bool keepWaiting { get { return !isDone; } }

        void Step()
        {
            if (!m_Done && m_AllowSceneActivation && m_Activate != null)
            {
                m_Done = true;
                m_Activate();
            }
        }
    }
}
