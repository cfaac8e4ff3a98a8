// Stand-in for Unity's Shader (engine stand-in: a named shader, no GPU program).
namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }
}
