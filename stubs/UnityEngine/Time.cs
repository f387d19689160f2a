// Stand-in for the Unity engine (UnityEngine): Time, the frame clock advanced by Host.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_Unscaled;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static int s_FrameCount;
        static float s_TimeScale = 1f;

        public static float time
        {
            get { return (float)s_Time; }
        }

        public static float deltaTime
        {
            get { return s_DeltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        // The unscaled frame clock: real time in Host.Run, the stepped time in tests.
        public static float realtimeSinceStartup
        {
            get { return (float)s_Unscaled; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        // Whether the clock has reached t, allowing for the rounding of float frame steps.
        internal static bool Reached(double t)
        {
            return s_Time + 1e-5 >= t;
        }

        internal static void Advance(float unscaled)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = unscaled;
            s_DeltaTime = unscaled * s_TimeScale;
            s_Unscaled += unscaled;
            s_Time += s_DeltaTime;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_Unscaled = 0;
            s_DeltaTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            s_TimeScale = 1f;
        }
    }
}
