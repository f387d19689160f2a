// Stand-in for HOTween (Holoville.HOTween): which clock a tween follows (scaled, or unscaled for TimeScaleIndependentUpdate).
namespace Holoville.HOTween
{
    public enum UpdateType
    {
        Update,
        TimeScaleIndependentUpdate
    }
}
