// Stand-in for HOTween (Holoville.HOTween): starts and kills tweens, driven each frame by a hidden object kept across scene loads.
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public class HOTween
    {
        static TweenDriver s_Driver;

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tween = new Tweener(target, duration, parms, 0f);
            Driver().m_Tweens.Add(tween);
            return tween;
        }

        // The given properties swing around their values by the given offsets, fading out over the duration;
        // period is the swing length as a fraction of the duration. The amplitude only shapes the real elastic curve and is not used.
        public static Tweener Shake(object target, float duration, TweenParms parms, float amplitude, float period)
        {
            Tweener tween = new Tweener(target, duration, parms, period > 0f ? period : 0.12f);
            Driver().m_Tweens.Add(tween);
            return tween;
        }

        // Stops every tween of target without completing it; returns how many.
        public static int Kill(object target)
        {
            if (s_Driver == null)
            {
                return 0;
            }
            int count = 0;
            foreach (Tweener tween in s_Driver.m_Tweens)
            {
                if (!tween.m_Killed && ReferenceEquals(tween.m_Target, target))
                {
                    tween.m_Killed = true;
                    count++;
                }
            }
            return count;
        }

        static TweenDriver Driver()
        {
            if (s_Driver == null)
            {
                GameObject go = new GameObject("HOTween");
                Object.DontDestroyOnLoad(go);
                s_Driver = go.AddComponent<TweenDriver>();
            }
            return s_Driver;
        }
    }
}
