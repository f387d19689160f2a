// Stand-in for the Unity engine (UnityEngine): WaitForEndOfFrame, a coroutine resumes at the end of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
