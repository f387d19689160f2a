// Stand-in for HOTween (Holoville.HOTween.Core): the easing curves, position p in [0,1] to progress.
using System;

namespace Holoville.HOTween.Core
{
    internal static class Easing
    {
        const double Back = 1.70158;

        internal static float Apply(EaseType ease, float p)
        {
            double t = p;
            switch (ease)
            {
                case EaseType.EaseInSine:
                    return (float)(1 - Math.Cos(t * Math.PI / 2));
                case EaseType.EaseOutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case EaseType.EaseOutQuad:
                    return (float)(t * (2 - t));
                case EaseType.EaseOutCubic:
                    return (float)(1 - Math.Pow(1 - t, 3));
                case EaseType.EaseOutExpo:
                    return t >= 1 ? 1f : (float)(1 - Math.Pow(2, -10 * t));
                case EaseType.EaseOutCirc:
                    return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case EaseType.EaseInBack:
                    return (float)(t * t * ((Back + 1) * t - Back));
                case EaseType.EaseOutBack:
                    t -= 1;
                    return (float)(t * t * ((Back + 1) * t + Back) + 1);
                case EaseType.EaseInOutBack:
                {
                    double s = Back * 1.525;
                    t *= 2;
                    if (t < 1)
                    {
                        return (float)(t * t * ((s + 1) * t - s) / 2);
                    }
                    t -= 2;
                    return (float)((t * t * ((s + 1) * t + s) + 2) / 2);
                }
                case EaseType.EaseOutBounce:
                    if (t < 1 / 2.75)
                    {
                        return (float)(7.5625 * t * t);
                    }
                    if (t < 2 / 2.75)
                    {
                        t -= 1.5 / 2.75;
                        return (float)(7.5625 * t * t + 0.75);
                    }
                    if (t < 2.5 / 2.75)
                    {
                        t -= 2.25 / 2.75;
                        return (float)(7.5625 * t * t + 0.9375);
                    }
                    t -= 2.625 / 2.75;
                    return (float)(7.5625 * t * t + 0.984375);
                default:
                    return p;
            }
        }
    }
}
