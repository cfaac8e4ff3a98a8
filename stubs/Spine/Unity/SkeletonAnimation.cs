// Stand-in for Spine-Unity's SkeletonAnimation (plug-in stand-in: advances its AnimationState each frame, no skeleton drawn).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState state;

        void Awake()
        {
            state = new Spine.AnimationState();
        }

        void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}
