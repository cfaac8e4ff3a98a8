// Stand-in for Unity's MeshRenderer (engine stand-in, no drawing; bounds from the MeshFilter's mesh).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
        internal override Bounds LocalBounds()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter != null && filter.sharedMesh != null)
                return filter.sharedMesh.bounds;
            return base.LocalBounds();
        }
    }
}
