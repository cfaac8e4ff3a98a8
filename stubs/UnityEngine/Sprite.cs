// Stand-in for Unity's Sprite (engine stand-in: one world unit square, no texture).
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); } }
    }
}
