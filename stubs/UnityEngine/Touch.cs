// Stand-in for the Unity engine (UnityEngine): Touch, one finger on the screen.
namespace UnityEngine
{
    public struct Touch
    {
        internal Touch(Vector2 position, TouchPhase phase)
        {
            this.position = position;
            this.phase = phase;
        }

        public Vector2 position { get; }

        public TouchPhase phase { get; }
    }
}
