// Stand-in for Unity's Sprite (engine stand-in: a texture and its size in world units).
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture;
        public float pixelsPerUnit = 100f;

        public Bounds bounds
        {
            get
            {
                if (texture == null)
                    return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
                return new Bounds(Vector3.zero, new Vector3(texture.width / pixelsPerUnit, texture.height / pixelsPerUnit, 0f));
            }
        }
    }
}
