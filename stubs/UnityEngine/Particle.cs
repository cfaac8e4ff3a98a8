// Stand-in for Unity's legacy Particle struct (engine stand-in).
namespace UnityEngine
{
    public struct Particle
    {
        public Vector3 position;
        public Color color;
        public float energy;
    }
}
