// Stand-in for the Unity engine (UnityEngine): FindObjectsSortMode, the order of a search's results.
namespace UnityEngine
{
    public enum FindObjectsSortMode
    {
        None
    }
}
