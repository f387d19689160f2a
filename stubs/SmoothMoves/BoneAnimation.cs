// Stand-in for the SmoothMoves plug-in (BoneAnimation): no animation assets are loaded, so it holds no clips;
// it keeps which clip plays and which are queued.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
    public class BoneAnimation : MonoBehaviour
    {
        private int m_Playing = -1;
        private readonly List<int> m_Queue = new List<int>();

        public int GetClipCount()
        {
            return 0;
        }

        public void Play(int clipIndex)
        {
            m_Playing = clipIndex;
            m_Queue.Clear();
        }

        public void PlayQueued(int clipIndex)
        {
            m_Queue.Add(clipIndex);
        }
    }
}
