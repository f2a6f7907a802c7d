/*
 * Plays one Spine heart graphic on animation track 0, either a one-shot break or a reset to the
 * solid idle pose; both can also be run from the inspector's context menu.
 */
using Spine.Unity;
using UnityEngine;

namespace Assets.EatMe.Scripts
{
    public class HeartIcon : MonoBehaviour
    {
        [SerializeField] private SkeletonGraphic skeletonGraphic;

        private const string BREAK_ANIMATION = "Break_Animation";

        private const string BREAK_IDLE = "Break_Idle";

        private const string SOLID_IDLE = "Solid_Idle";

        private const string SOLID_SPAWN = "Solid_Spawn";

        [ContextMenu("HeartBreak")]
        public void HeartBreak()
        {
            skeletonGraphic.AnimationState.SetAnimation(0, BREAK_ANIMATION, false);
        }

        [ContextMenu("SolidIdle")]
        public void SolidIdle()
        {
            // Reinitializing with overwrite rebuilds the skeleton first, so a broken heart returns
            // to solid.
            skeletonGraphic.Initialize(true);
            skeletonGraphic.AnimationState.SetAnimation(0, SOLID_IDLE, false);
        }
    }
}
