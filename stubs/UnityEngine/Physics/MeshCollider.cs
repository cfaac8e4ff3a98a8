// Stand-in for Unity's MeshCollider (engine stand-in: the box of its mesh or the MeshFilter's, else a unit box).
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override Bounds WorldBounds()
        {
            Mesh mesh = sharedMesh;
            MeshFilter filter = mesh == null ? GetComponent<MeshFilter>() : null;
            if (filter != null)
                mesh = filter.sharedMesh;
            return PointsBox(transform, mesh != null ? mesh.vertices : null);
        }
    }
}
