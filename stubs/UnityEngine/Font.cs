// Stand-in for the Unity engine (UnityEngine): Font, referenced by type only.
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
