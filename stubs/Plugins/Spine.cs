// Stand-in for the Spine runtime (Spine / Spine.Unity): a skeleton animation component
// that only remembers what it was told (animation, skin, alpha, time scale).
namespace Spine
{
    // The animation tracks of a skeleton; keeps the last animation set.
    public class AnimationState
    {
        public float TimeScale = 1f;

        // Name of the last animation set (null before any).
        public string Current { get; private set; }

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Current = animationName;
        }
    }

    // The skeleton's pose, skin and colour.
    public class Skeleton
    {
        // Alpha of the whole skeleton.
        public float A = 1f;

        // Name of the current skin (null for the default skin).
        public string Skin { get; private set; }

        public void SetSkin(string skinName)
        {
            Skin = skinName;
        }

        public void SetToSetupPose()
        {
            // There are no bones or slots to reset in the stand-in.
        }
    }
}

namespace Spine.Unity
{
    // The component that plays a skeleton's animations.
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public Spine.AnimationState state = new Spine.AnimationState();
        public Spine.Skeleton skeleton = new Spine.Skeleton();
        public float timeScale = 1f;
    }
}
