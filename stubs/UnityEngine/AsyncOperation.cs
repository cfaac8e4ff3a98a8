// Stand-in for Unity's AsyncOperation (engine stand-in, no renderer): a scene load finished by the Host at a frame's end.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress { get { return isDone ? 1f : 0.9f; } }
    }
}
