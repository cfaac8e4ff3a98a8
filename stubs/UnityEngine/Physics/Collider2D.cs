// Stand-in for Unity's Collider2D (engine stand-in: a world box from the transform, z ignored; contacts as for Collider, in x/y).
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody { get { return Collider.Attached<Rigidbody2D>(transform); } }

        internal abstract Bounds WorldBounds();
    }
}
