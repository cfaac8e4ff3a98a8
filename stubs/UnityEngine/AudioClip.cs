// Stand-in for Unity's AudioClip (engine stand-in: a named clip with a length, 1 s unless set; no samples).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }
}
