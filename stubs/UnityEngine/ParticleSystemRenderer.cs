// Stand-in for Unity's ParticleSystemRenderer (engine stand-in, no drawing: sorting and visibility only).
namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer
    {
    }
}
