// Stand-in for the Unity engine (UnityEngine): KeyCode, the keys the scripts ask about.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Alpha1 = 49,
        Alpha2 = 50,
        A = 97,
        D = 100,
        E = 101,
        F = 102,
        Q = 113,
        R = 114,
        S = 115,
        W = 119,
        X = 120,
        F1 = 282,
        F5 = 286,
        Mouse0 = 323,
        Mouse1 = 324
    }
}
