// Stand-in for Spine-Unity's SkeletonUtility (plug-in stand-in: keeps the registered constraints and updates them each frame).
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonUtility : MonoBehaviour
    {
        public List<SkeletonUtilityConstraint> constraintComponents = new List<SkeletonUtilityConstraint>();

        public void RegisterConstraint(SkeletonUtilityConstraint constraint)
        {
            constraintComponents.Add(constraint);
        }

        public void UnregisterConstraint(SkeletonUtilityConstraint constraint)
        {
            constraintComponents.Remove(constraint);
        }

        /// <summary>
        /// Constraints run in LateUpdate here, while Spine-Unity's SkeletonUtility runs them from
        /// its skeleton's update callbacks.
        /// </summary>
        void LateUpdate()
        {
            for (int i = 0; i < constraintComponents.Count; i++)
                constraintComponents[i].DoUpdate();
        }
    }
}
