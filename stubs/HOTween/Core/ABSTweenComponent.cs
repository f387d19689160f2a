// Stand-in for HOTween (Holoville.HOTween.Core): base of tweens; Kill stops one without completing it.
namespace Holoville.HOTween.Core
{
    public abstract class ABSTweenComponent
    {
        internal bool m_Killed;

        public void Kill()
        {
            m_Killed = true;
        }
    }
}
