// Stand-in for Spine-Unity's SkeletonUtilityBone (plug-in stand-in: marks a GameObject as a bone; no bone is driven).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonUtilityBone : MonoBehaviour
    {
    }
}
