/*
 * Enables or disables a Spine skeleton animation and its mesh renderer together, and tints the
 * skeleton through SetColor.
 */
using UnityEngine;
using Spine;
using Spine.Unity;


namespace EatMe.Character
{
	public class FishLegendaryFx : MonoBehaviour
	{
		public SkeletonAnimation skeletonAnimation;
		public MeshRenderer meshRenderer;
		
		public void SetActive(bool flag)
		{
			skeletonAnimation.enabled = flag;
			meshRenderer.enabled = flag;
		}

		public void SetColor(Color color)
		{
			skeletonAnimation.Skeleton.SetColor(color);
		}
		
	}
}
