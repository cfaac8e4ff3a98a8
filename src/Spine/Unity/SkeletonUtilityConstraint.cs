/*
 * Abstract base for constraints placed beside a SkeletonUtilityBone. On enable it caches that bone
 * and the nearest SkeletonUtility on this object or an ancestor, then registers with it. It
 * unregisters on disable, and subclasses supply DoUpdate.
 */
using UnityEngine;

namespace Spine.Unity {
	[RequireComponent(typeof(SkeletonUtilityBone))]
	[ExecuteInEditMode]
	public abstract class SkeletonUtilityConstraint : MonoBehaviour {
		protected SkeletonUtilityBone utilBone;
		protected SkeletonUtility skeletonUtility;

		protected virtual void OnEnable () {
			utilBone = gameObject.GetComponent<SkeletonUtilityBone>();
			// Requires a SkeletonUtility on this object or an ancestor, because the next line uses
			// the result without a null check.
			skeletonUtility = this.transform.GetComponentInParent<SkeletonUtility>();
			skeletonUtility.RegisterConstraint(this);
		}

		protected virtual void OnDisable () {
			skeletonUtility.UnregisterConstraint(this);
		}

		public abstract void DoUpdate ();
	}

}
