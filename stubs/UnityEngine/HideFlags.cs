// Stand-in for the Unity engine (UnityEngine): HideFlags, editor visibility flags (kept only).
namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        DontSave = 52
    }
}
