/*
 * Shows a Spine glow for a fish's rarity. Common hides the mesh; any other rarity selects the skin
 * named after the rarity and loops animationName on track 0. EnableRarityGlow switches between two
 * animations and reapplies the current rarity so the new one starts.
 */
using UnityEngine;
using Spine.Unity;
using Calleza.Enums;

namespace EatMe.Character
{
	public class FishRarityFx : MonoBehaviour
	{
		public SkeletonAnimation skeletonAnimation;
		public MeshRenderer meshRenderer;
		public Rarity currentRarity;

		[Spine.Unity.SpineAnimation]
		public string animationName;

        private const string FX_WITH_RARITY_GLOW = "animation_1";
        private const string FX_WITHOUT_RARITY_GLOW = "animation_2";

        void Awake()
		{
			SetRarity(currentRarity);
		}

		public void SetRarity(Rarity rarity)
		{
			// RESERVER_1 is handled as COMMON, so it hides the effect as well.
			if (rarity == Rarity.RESERVER_1)
            {
                rarity = Rarity.COMMON;
            }

            currentRarity = rarity;
            meshRenderer.enabled = (rarity != Rarity.COMMON);
            if (meshRenderer.enabled)
            {
                // The skin name must equal the enum member's name, since it comes from ToString.
                skeletonAnimation.Skeleton.SetSkin(rarity.ToString());
                skeletonAnimation.AnimationState.SetAnimation(0, animationName, true);
            }
		}

		public void SetColor(Color color)
		{
			skeletonAnimation.Skeleton.SetColor(color);
		}

        public void EnableRarityGlow(bool flag)
        {
            var tmpAnimationName = flag ? FX_WITH_RARITY_GLOW : FX_WITHOUT_RARITY_GLOW;
            // The rarity is reapplied only when the animation actually changes, so an already
            // running loop is not restarted.
            if(tmpAnimationName.CompareTo(animationName) != 0)
            {
                animationName = tmpAnimationName;
                SetRarity(currentRarity);
            }
        }
    }
}
