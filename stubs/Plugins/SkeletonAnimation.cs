// Stand-in for Spine's SkeletonAnimation component (spine-unity, written from its callers): keeps the
// skin and the animation set on it; nothing is drawn.
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        public string current;
        public void SetAnimation(int trackIndex, string animationName, bool loop) { current = animationName; }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public string initialSkinName;
        public string AnimationName;
        public Spine.AnimationState state;

        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            state = new Spine.AnimationState();
            state.SetAnimation(0, AnimationName, false);
        }
    }
}
