// Stand-in for the Unity engine (UnityEngine): Material and Shader. Nothing is drawn; a material keeps its shader and named properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        // Shaders are engine assets: any name gives a shader of that name.
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, object> m_Properties;
        int m_Owner;

        // As in Unity, a material always has a shader: the default one until another is set.
        internal Material()
        {
            shader = Shader.Find("Standard");
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        // A clone (Instantiate copies fields) gets its own properties on first use.
        Dictionary<string, object> Properties
        {
            get
            {
                if (m_Owner != GetInstanceID())
                {
                    m_Properties = m_Properties == null ? new Dictionary<string, object>() : new Dictionary<string, object>(m_Properties);
                    m_Owner = GetInstanceID();
                }
                return m_Properties;
            }
        }

        T Get<T>(string name)
        {
            object v;
            return Properties.TryGetValue(name, out v) && v is T ? (T)v : default(T);
        }

        public Color GetColor(string name)
        {
            return Get<Color>(name);
        }

        public void SetColor(string name, Color value)
        {
            Properties[name] = value;
        }

        public float GetFloat(string name)
        {
            return Get<float>(name);
        }

        public void SetFloat(string name, float value)
        {
            Properties[name] = value;
        }

        public Texture GetTexture(string name)
        {
            return Get<Texture>(name);
        }

        public void SetTexture(string name, Texture value)
        {
            Properties[name] = value;
        }

        public void SetVector(string name, Vector4 value)
        {
            Properties[name] = value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            Properties[name + "_ST.offset"] = value;
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            Properties[name + "_ST.scale"] = value;
        }
    }
}
