// Stand-in for the Unity engine (UnityEngine): Animation (legacy), AnimationClip and WrapMode. Clips are engine assets, which are not loaded here.
namespace UnityEngine
{
    public enum WrapMode
    {
        Loop = 2
    }

    public class AnimationClip : Object
    {
        public float length { get; }

        public WrapMode wrapMode { get; set; }
    }

    public class Animation : Behaviour
    {
        public bool playAutomatically { get; set; } = true;

        // The component holds no clip: lookups find none and nothing plays.
        public AnimationClip GetClip(string name)
        {
            return null;
        }

        public bool Play()
        {
            return false;
        }

        public bool Play(string animation)
        {
            return false;
        }
    }
}
