// Stand-ins for UnityEngine's Material (it keeps the named vectors set on it; nothing is drawn, so the other
// properties set are dropped and the texture scale is one) and Shader (Shader.Find hands out one shader object
// per name).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private int m_RenderQueue = -1;
        private Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();

        public Material(Shader shader)
        {
        }

        // -1 means "the shader's queue", which for these shaders is the geometry queue (2000).
        public int renderQueue
        {
            get { return m_RenderQueue >= 0 ? m_RenderQueue : 2000; }
            set { m_RenderQueue = value; }
        }

        public void SetFloat(string name, float value) { }

        public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }
        public Vector4 GetVector(string name) { return m_Vectors.TryGetValue(name, out Vector4 v) ? v : Vector4.zero; }

        public void SetTexture(string name, Texture value) { }

        public void SetTextureOffset(string name, Vector2 value) { }

        public Vector2 GetTextureScale(string name) { return Vector2.one; }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        public static Shader Find(string name)
        {
            if (!s_Shaders.TryGetValue(name, out Shader shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                s_Shaders[name] = shader;
            }
            return shader;
        }
    }
}
