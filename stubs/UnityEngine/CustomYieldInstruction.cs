// Stand-in for the Unity engine (UnityEngine): CustomYieldInstruction, a coroutine waits while keepWaiting is true.
namespace UnityEngine
{
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
}
