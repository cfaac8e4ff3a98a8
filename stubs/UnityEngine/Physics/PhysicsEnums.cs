// Stand-in for Unity's ForceMode2D, RigidbodyConstraints and RigidbodyConstraints2D enums.
using System;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0
    }

    /// <summary>
    /// Lacks Unity's None, FreezePosition and FreezeAll members.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7
    }
}
