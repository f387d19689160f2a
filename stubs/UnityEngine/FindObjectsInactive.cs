// Stand-in for the Unity engine (UnityEngine): FindObjectsInactive, whether a search includes inactive objects.
namespace UnityEngine
{
    public enum FindObjectsInactive
    {
        Exclude,
        Include
    }
}
