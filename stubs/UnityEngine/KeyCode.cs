// Stand-in for Unity's KeyCode (engine stand-in, no renderer), with Unity's values.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }
}
