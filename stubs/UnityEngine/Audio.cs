// Stand-in for the Unity engine (UnityEngine): AudioClip, AudioSource and AudioListener. Silent: a source keeps its settings and plays its clip on the frame clock.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_StartTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool ignoreListenerVolume { get; set; }
        public float minDistance { get; set; } = 1f;

        // Playing until the clip's length has gone by (or forever when looping).
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null)
                {
                    return false;
                }
                return loop || Time.time - m_StartTime < clip.length;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }

        public void Pause()
        {
            m_Playing = false;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
