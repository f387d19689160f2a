// Stand-in for HOTween (Holoville.HOTween): the chained settings of a tween.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal sealed class PropSetting
        {
            internal string Name;
            internal object Value;
            internal bool Relative;
        }

        internal readonly List<PropSetting> m_Props = new List<PropSetting>();
        // HOTween's defaults: EaseOutExpo, one loop, no auto kill
        internal EaseType m_Ease = EaseType.EaseOutExpo;
        internal float m_Delay;
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal Holoville.HOTween.UpdateType m_UpdateType = Holoville.HOTween.UpdateType.Update;
        internal bool m_AutoKill;
        internal TweenDelegate.TweenCallback m_OnComplete;
        internal TweenDelegate.TweenCallback m_OnUpdate;

        public TweenParms Prop(string propName, object endVal)
        {
            return Prop(propName, endVal, false);
        }

        public TweenParms Prop(string propName, object endVal, bool isRelative)
        {
            m_Props.Add(new PropSetting { Name = propName, Value = endVal, Relative = isRelative });
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            m_Ease = easeType;
            return this;
        }

        public TweenParms Delay(float delay)
        {
            m_Delay = delay;
            return this;
        }

        // loops < 0 repeats forever
        public TweenParms Loops(int loops, LoopType loopType)
        {
            m_Loops = loops;
            m_LoopType = loopType;
            return this;
        }

        public TweenParms UpdateType(UpdateType updateType)
        {
            m_UpdateType = updateType;
            return this;
        }

        public TweenParms AutoKill(bool active = true)
        {
            m_AutoKill = active;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback function)
        {
            m_OnComplete = function;
            return this;
        }

        public TweenParms OnUpdate(TweenDelegate.TweenCallback function)
        {
            m_OnUpdate = function;
            return this;
        }
    }
}
