// Stand-in for the Unity engine (UnityEngine): Renderer and its kinds (mesh, skinned mesh, trail), Mesh. Nothing is drawn; they keep their materials and settings.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
    }

    public class Renderer : Component
    {
        Material[] m_Materials;

        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;

        // A renderer always has a material; one made on first use when none was given.
        public Material material
        {
            get { return materials[0]; }
            set { m_Materials = new Material[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (m_Materials == null || m_Materials.Length == 0)
                {
                    m_Materials = new Material[] { new Material() };
                }
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        Dictionary<int, float> m_BlendShapeWeights;
        int m_Owner;

        public Transform[] bones { get; set; } = new Transform[0];
        public Mesh sharedMesh { get; set; }
        public bool updateWhenOffscreen { get; set; }

        // A clone (Instantiate copies fields) gets its own weights on first use.
        Dictionary<int, float> Weights
        {
            get
            {
                if (m_Owner != GetInstanceID())
                {
                    m_BlendShapeWeights = m_BlendShapeWeights == null ? new Dictionary<int, float>() : new Dictionary<int, float>(m_BlendShapeWeights);
                    m_Owner = GetInstanceID();
                }
                return m_BlendShapeWeights;
            }
        }

        public float GetBlendShapeWeight(int index)
        {
            float w;
            return Weights.TryGetValue(index, out w) ? w : 0f;
        }

        public void SetBlendShapeWeight(int index, float value)
        {
            Weights[index] = value;
        }
    }
}
