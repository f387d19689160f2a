// Stand-in for the Unity engine (UnityEngine): Screen, a fixed 1280x720 headless screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }
}
