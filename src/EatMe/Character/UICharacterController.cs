/*
 * Drives a fish shown in the UI through an array of SkeletonGraphic, one per evolution index.
 * ChangeDataAsset releases the previous Spine asset to FishSpineResources, fetches the one for the
 * fish type, evolution and skin, and enables that graphic. The Play methods then set animations on
 * track 0 of the active graphic. SetEvolution, SetSkinId and UnloadAsset all go through
 * activeEvolution and activeSkinId, which both index the array and key the asset release.
 */
using UnityEngine;
using Spine.Unity;
using EatMe.Util;
using Calleza.Enums;
using BranoVex.Util;

namespace EatMe.Character
{
	public class UICharacterController : MonoBehaviour
	{
		public FishType fishType;

		public SkeletonGraphic[] SkeletonGraphics;

        /// <summary>
        /// Index into SkeletonGraphics; it must stay within the array, or activeGraphic throws.
        /// </summary>
        protected sbyte activeEvolution;
        protected sbyte activeSkinId;

        public sbyte ActiveSkinId
        {
            get { return activeSkinId; }
        }

        protected SkeletonGraphic activeGraphic
        {
            get { return SkeletonGraphics[activeEvolution]; }
        }

        const string EAT_ANIMATION      = "Omnom_Small";
        const string IDLE_ANIMATION     = "Idle";
        const string EVOLVE_ANIMATION   = "Evolve";
        const string MERGE_ANIMATION    = "Merge";

        void Awake()
        {
            // Every graphic starts disabled; ChangeDataAsset enables only the one that receives an
            // asset.
            for (int i = 0; i < SkeletonGraphics.Length; i++)
            {
                SkeletonGraphics[i].enabled = false;
            }
        }

        public void SetEvolution(sbyte evolution, int skinId = -1, bool isEvolve = false)
        {

            // The default skinId of -1 stays -1 after the sbyte cast, which ChangeDataAsset reads
            // as "keep the current skin".
            ChangeDataAsset(evolution, (sbyte)skinId);
            if(isEvolve)
            {
                PlayMergeAnimation();
            }
            else
            {
                PlayIdleAnimation();
            }
        }

        public void PlayMergeAnimation()
        {
            activeGraphic.AnimationState.SetAnimation(0, MERGE_ANIMATION, false);
            // Idle is queued behind the one-shot merge on the same track, so it loops once the
            // merge has played.
            activeGraphic.AnimationState.AddAnimation(0, IDLE_ANIMATION, true, 0f);
        }

        public void PlayEvoAnimation()
        {
            activeGraphic.AnimationState.SetAnimation(0, EVOLVE_ANIMATION, false);
        }

        public void PlayIdleAnimation()
        {
            // Idle is played on track 0, the same track as the other animations, so they replace it.
            activeGraphic.AnimationState.SetAnimation(0, IDLE_ANIMATION, true);
        }

        public void PlayEatAnimation()
        {
            activeGraphic.AnimationState.SetAnimation(0, EAT_ANIMATION, false);
            activeGraphic.AnimationState.AddAnimation(0, IDLE_ANIMATION, true, 0f);
        }

        public virtual void SetSkinId(int skindId)
        {
            // Keeps the current evolution; a negative id keeps the current skin too.
            ChangeDataAsset(activeEvolution, (sbyte)skindId);
        }

        public void SetColor(Color color)
        {
            activeGraphic.color = color;
            activeGraphic.UpdateMesh();
        }

        public void UnloadAsset()
        {
            // Runs only while an asset is assigned, so calling it twice releases the asset once.
            if (activeGraphic.skeletonDataAsset != null)
            {
                // The release is keyed by the current evolution and skin, so it must happen before
                // those fields change, as ChangeDataAsset does.
                Singleton<FishSpineResources>.Instance.ReleaseSkeletonDataAsset(this.fishType, activeEvolution, activeSkinId);
                activeGraphic.skeletonDataAsset = null;
                activeGraphic.enabled = false;
            }
        }

        private void ChangeDataAsset(sbyte evolution, sbyte skinId)
        {
            // A null asset also forces a reload, e.g. after UnloadAsset with unchanged evolution
            // and skin.
            if (activeEvolution != evolution || activeSkinId != skinId || activeGraphic.skeletonDataAsset == null)
            {
                UnloadAsset();
                activeEvolution = evolution;
                activeSkinId = skinId >= 0 ? skinId : activeSkinId;
                activeGraphic.skeletonDataAsset = Singleton<FishSpineResources>.Instance.GetSkeletonDataAsset(this.fishType, activeEvolution, activeSkinId);
                activeGraphic.Initialize(true);
                activeGraphic.UpdateMesh();
                activeGraphic.enabled = true;
                // White when a skin id was given, black when it was negative: SetEvolution(2)
                // shows black, SetSkinId(3) shows white. A later SetColor can override this.
                activeGraphic.color = skinId >= 0 ? Color.white : Color.black;
            }
        }
    }
}
