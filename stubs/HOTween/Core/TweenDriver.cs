// Stand-in for HOTween (Holoville.HOTween.Core): the hidden object whose Update advances every tween each frame.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    internal class TweenDriver : MonoBehaviour
    {
        internal readonly List<Tweener> m_Tweens = new List<Tweener>();

        void Update()
        {
            foreach (Tweener tween in m_Tweens.ToArray())
            {
                // a tween made during this frame starts on the next one
                if (tween.m_Killed || tween.m_Complete || tween.m_Frame == Time.frameCount)
                {
                    continue;
                }
                Object target = tween.m_Target as Object;
                if (!ReferenceEquals(target, null) && target == null)
                {
                    tween.m_Killed = true;
                    continue;
                }
                float dt = tween.m_Parms.m_UpdateType == UpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                tween.Advance(dt);
            }
            m_Tweens.RemoveAll(t => t.m_Killed);
        }
    }
}
