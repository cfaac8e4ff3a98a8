// Stand-in for Unity's Texture (engine stand-in: size only, no pixels on a GPU).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
}
