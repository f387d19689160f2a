// Stand-in for HOTween (Holoville.HOTween): how a looping tween repeats (Restart when Loops is not given).
namespace Holoville.HOTween
{
    public enum LoopType
    {
        Restart,
        Yoyo,
        YoyoInverse,
        Incremental
    }
}
