// Stand-in for Unity's Material (engine stand-in: records shader and colours).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
        }

        public void SetColor(string name, Color value)
        {
            m_Colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color c;
            return m_Colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        /// <summary>
        /// The value is dropped here, unlike Unity, which stores it.
        /// </summary>
        public void SetFloat(string name, float value)
        {
        }
    }
}
