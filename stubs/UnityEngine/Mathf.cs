// Stand-in for the Unity engine (UnityEngine): Mathf, float maths on top of System.Math.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Rad2Deg = 180f / PI;
        public const float Deg2Rad = PI / 180f;

        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }

        public static float Tan(float f)
        {
            return (float)Math.Tan(f);
        }

        public static float Exp(float power)
        {
            return (float)Math.Exp(power);
        }

        public static float Ceil(float f)
        {
            return (float)Math.Ceiling(f);
        }

        public static float Floor(float f)
        {
            return (float)Math.Floor(f);
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }

        // Unity rounds halves to the even number, like Math.Round.
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }

        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta)
            {
                return target;
            }
            // Math.Sign gives 0 for 0, where Unity's Mathf.Sign gives 1. So with a negative
            // maxDelta and target equal to current, this returns current, while Unity returns
            // current + maxDelta.
            return current + Math.Sign(target - current) * maxDelta;
        }
    }
}
