// Stand-in for HOTween (Holoville.HOTween.Core): the callback types of TweenParms.OnComplete/OnUpdate.
namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}
