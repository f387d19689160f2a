// Stand-in for the Unity engine (UnityEngine): Animator, AnimatorStateInfo and RuntimeAnimatorController. Nothing is animated; the animator keeps its parameters, layer weights and the state last played.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        readonly int m_NameHash;

        internal AnimatorStateInfo(int nameHash)
        {
            m_NameHash = nameHash;
        }

        public bool IsName(string name)
        {
            return m_NameHash != 0 && Animator.StringToHash(name) == m_NameHash;
        }

        // States and their tags come from a controller asset, which is not loaded here: no state carries a tag.
        public bool IsTag(string tag)
        {
            return false;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> m_Parameters;
        Dictionary<int, float> m_LayerWeights;
        int m_Owner;
        int m_State;

        public float speed { get; set; } = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // A clone (Instantiate copies fields) gets its own tables on first use.
        Dictionary<string, object> Parameters
        {
            get
            {
                Own();
                return m_Parameters;
            }
        }

        void Own()
        {
            if (m_Owner != GetInstanceID())
            {
                m_Parameters = m_Parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(m_Parameters);
                m_LayerWeights = m_LayerWeights == null ? new Dictionary<int, float>() : new Dictionary<int, float>(m_LayerWeights);
                m_Owner = GetInstanceID();
            }
        }

        public static int StringToHash(string name)
        {
            byte[] data = Encoding.UTF8.GetBytes(name);
            return (int)Crc32.Compute(data, 0, data.Length);
        }

        public void SetBool(string name, bool value)
        {
            Parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            Parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            Parameters[name] = value;
        }

        // With no state machine to consume it, a trigger stays set.
        public void SetTrigger(string name)
        {
            Parameters[name] = true;
        }

        public int GetInteger(string name)
        {
            object v;
            return Parameters.TryGetValue(name, out v) && v is int ? (int)v : 0;
        }

        public float GetFloat(string name)
        {
            object v;
            return Parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            Own();
            m_LayerWeights[layerIndex] = weight;
        }

        public void Play(int stateNameHash)
        {
            m_State = stateNameHash;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_State);
        }
    }
}
