// Stand-in for the Unity engine (UnityEngine): Texture, RenderTexture and TextureFormat.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public class RenderTexture : Texture
    {
    }
}
