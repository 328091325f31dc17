// Stands in for the Spine runtime's SkeletonAnimation: keeps the animation set on it and draws nothing.
using UnityEngine;

namespace Spine
{
    // Older runtimes' place for it (SelectModuleItem imports only Spine).
    public class SkeletonAnimation : MonoBehaviour
    {
        public AnimationState state = new AnimationState();
        public string AnimationName;
        public virtual void Reset() { state = new AnimationState(); AnimationName = null; }
    }

    public class AnimationState
    {
        public string[] tracks = new string[4];
        public bool loop;
        public void SetAnimation(int trackIndex, string animationName, bool loop) { tracks[trackIndex] = animationName; this.loop = loop; }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : Spine.SkeletonAnimation { }
}
