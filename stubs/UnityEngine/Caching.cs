// Stand-in for the Unity engine (UnityEngine): Caching, the engine's asset-bundle cache; nothing is cached by this stand-in.
namespace UnityEngine
{
    public static class Caching
    {
        public static bool ClearCache()
        {
            return true;
        }
    }
}
