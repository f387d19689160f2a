// Stand-in for the Unity engine (UnityEngine): Light, referenced by type only; nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
    }
}
