// Stand-in for Unity's Shader (engine stand-in: a named shader, no GPU program).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Loaded = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader shader;
            if (!s_Loaded.TryGetValue(name, out shader))
                s_Loaded[name] = shader = new Shader { name = name };
            return shader;
        }
    }
}
