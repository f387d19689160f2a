// Stand-in for the Unity engine (UnityEngine): ParticleSystem. Nothing is simulated or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Clear()
        {
        }
    }
}
