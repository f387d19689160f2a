// Stand-in for HOTween (Holoville.HOTween): the easing curves the callers choose.
namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInSine,
        EaseOutSine,
        EaseOutQuad,
        EaseOutCubic,
        EaseOutExpo,
        EaseOutCirc,
        EaseInBack,
        EaseOutBack,
        EaseInOutBack,
        EaseOutBounce
    }
}
