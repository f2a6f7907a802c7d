using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EatMe.Util;

namespace EatMe.Character {
    /// <summary>
    /// Wrapper for the animations of a character.
    /// </summary>
    public class CharacterAnimationController : MonoBehaviour {

        /// <summary>
        /// Layer tag for a skill state.
        /// </summary>
        private const string SKILL_TAG = "Skill";

        /// <summary>
        /// Animation trigger to play the default hit animation. goldfish_swim = 'Hit', others = 'Shock'.
        /// </summary>
        private const string HIT_TRIGGER = "Hit";

        /// <summary>
        /// Animation trigger to play the eat fish animation.
        /// </summary>
        public const string EAT_FISH_TRIGGER = "EatFish";

        /// <summary>
        /// Animation trigger to play the eat fish animation.
        /// </summary>
        private const string EAT_SMALL_FISH_TRIGGER = "EatSmallFish";

        /// <summary>
        /// Animation trigger to play the evolve animation.
        /// </summary>
        private const string EVOLVE_TRIGGER = "Evolve";

        /// <summary>
        /// Animation trigger to play the merge animation.
        /// </summary>
        private const string MERGE_TRIGGER = "Merge";

        /// <summary>
        /// Animation trigger to play the split animation.
        /// </summary>
        private const string SPLIT_TRIGGER = "Split";

        /// <summary>
        /// Animation trigger to play the active skill intro animation.
        /// </summary>
        private const string ABILITY_INTRO_TRIGGER = "Intro_Ability";

        /// <summary>
        /// Animation trigger to play the active skill animation.
        /// </summary>
        private const string ABILITY_TRIGGER = "Ability";

        /// <summary>
        /// Animation trigger to play the active skill outro animation.
        /// </summary>
        private const string ABILITY_OUTRO_TRIGGER = "Outro_Ability";

        /// <summary>
        /// Animation parameter for the swimming speed.
        /// </summary>
        private const string SWIM_SPEED_PARAM = "SwimSpeed";

        /// <summary>
        /// Animation parameter for the electrocuted effect.
        /// </summary>
        private const string ELECTROCUTED_PARAM = "IsElectrocuted";

        /// <summary>
        /// Animation name of 'FishSwim - Anim' state in Animator.
        /// </summary>
        private const string SWIM_STATE_NAME = "Swim";

        /// <summary>
        /// Animation trigger to play the active skill animation.
        /// </summary>
        private const string ROW_ONE_SHOT_ABILITY_TIGGER = "Row_One_Shot_Ability";

        /// <summary>
        /// Spine animation controller.
        /// </summary>
        public RuntimeAnimatorController SpineAnimationController;

        /// <summary>
        /// Sprite rendering the eye wear.
        /// </summary>
        public SpriteRenderer hatRenderer;

        /// <summary>
        /// Type of character.
        /// </summary>
        public FishType fishType;

        /// <summary>
        /// The evolution index.
        /// </summary>
        public sbyte EvoId;

        /// <summary>
        /// Animator Component.
        /// </summary>
        protected Animator animator;

        // Visibility settings
        private bool hatVisible;

        /// <summary>
        /// Caches all of the animation clips that would be overwridden by this override controller later.
        /// </summary>
        private AnimationClip[] Animations;

        /// <summary>
        /// Flag for one time initialization.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Reference to cheach Spine SkeletonAnimator.
        /// </summary>
        protected Spine.Unity.SkeletonAnimator skeletonAnimator;

        /// <summary>
        /// Proxy state object to let us know when spine has intiailized.
        /// </summary>
        private ResetSkeletonBehaviour[] resetSkeletonBehaviour;

        /// <summary>
        /// Mesh Renderer.
        /// </summary>
        protected Renderer meshRenderer;

        /// <summary>
        /// Every skeleton is switched to the skin named by this constant on reset; the skin id
        /// picks the data asset, not the skin name.
        /// </summary>
        protected const string activeSkin = "0";

        /// <summary>
        /// -1 means no data asset has been loaded yet, so the first SetSkinId always loads one and
        /// DestroyCharacter releases nothing.
        /// </summary>
        protected sbyte SkinId = -1;

        protected virtual void Awake() {
            skeletonAnimator = GetComponent<Spine.Unity.SkeletonAnimator>();
            meshRenderer = GetComponent<Renderer>();
            // Run from Awake as well as from Initialize, because Initialize may be called before
            // Awake has run.
            OneTimeInit();
        }

        private void OneTimeInit() {
            if (!initialized) {
                animator = GetComponent<Animator>();
                // Fully culled animators do not update while off screen, which saves work for fish
                // that cannot be seen.
                animator.cullingMode = AnimatorCullingMode.CullCompletely;

                /**
                 * This is required to dynamically replace animation keys that are stored inside malformed data structures (keys seem to be pretty screwy in fishes as a lot of them don't contain their animations).
                 */
                AnimatorOverrideController newController = new AnimatorOverrideController();
                newController.runtimeAnimatorController = SpineAnimationController;
                Animations = skeletonAnimator.SkeletonDataAsset.controller.animationClips;

                // Replace all values with the cached values from our SpineAnimationController cachce.
                foreach (AnimationClip clip in Animations) {
                    // This override controller is filled but never assigned; the animator below
                    // uses SpineAnimationController directly.
                    newController[clip.name] = clip;
                }

                animator.runtimeAnimatorController = SpineAnimationController;

                // Reset behaviours placed on animator states call back here on state entry so the
                // skeleton pose can be restored.
                resetSkeletonBehaviour = animator.GetBehaviours<ResetSkeletonBehaviour>();

                foreach (ResetSkeletonBehaviour b in resetSkeletonBehaviour) {
                    b.OnStateEnterEvent += OnResetSkeletonStateEnter;
                }
                initialized = true;
            }
        }

        public virtual void OnResetSkeletonStateEnter() {
            // Skipped while the skeleton is not valid, since there is no skeleton to reset yet.
            if (skeletonAnimator.valid) {
                skeletonAnimator.skeleton.SetSkin(activeSkin);
                skeletonAnimator.skeleton.SetToSetupPose();
                skeletonAnimator.skeleton.UpdateWorldTransform();
                // Reapplies the current id; ChangeDataAssets does nothing when the id is
                // unchanged, so this does not reload the asset.
                SetSkinId(SkinId);
            }
        }

        internal void Initialize(bool visibile, sbyte skinId) {
            OneTimeInit();

            // Stops any pending evolve callback or skeleton wait left over from an earlier use of
            // this object.
            StopAllCoroutines();

            // Clears every bool and trigger so a reused character does not replay stale states;
            // float parameters are left as they are.
            foreach (AnimatorControllerParameter param in animator.parameters) {
                switch (param.type) {
                    case AnimatorControllerParameterType.Bool:
                        animator.SetBool(param.name, false);
                        break;
                    case AnimatorControllerParameterType.Trigger:
                        animator.ResetTrigger(param.name);
                        break;
                }
            }

            // Visibility is applied before the skin, and SetSkinId does nothing while the object
            // is inactive, so a hidden but active fish still loads its skin.
            SetActive(visibile);
            SetSkinId(skinId);
            
            if (visibile) {
                PlayIdleAnimation();
            }
        }

        /// <summary>
        /// Plays the eat animation.
        /// </summary>
        public void PlayEatAnimation() {
            if (!IsInActiveSkillState()) {
                animator.SetTrigger(EAT_FISH_TRIGGER);
            }
        }

        /// <summary>
        /// Plays the small eat animation.
        /// </summary>
        public void PlaySmallEatAnimation() {
            // Play small eat animation while Swimming and if no skill is active
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(SWIM_STATE_NAME) && !IsInActiveSkillState()) {
                animator.SetTrigger(EAT_SMALL_FISH_TRIGGER);
            }
        }

        /// <summary>
        /// Determines whether the animator has an active skill.
        /// </summary>
        /// <returns><c>true</c> if this instance is in active skill state; otherwise, <c>false</c>.</returns>
        private bool IsInActiveSkillState() {
            return animator.GetCurrentAnimatorStateInfo(0).IsTag(SKILL_TAG);
        }

        /// <summary>
        /// Plays the swimming animation.
        /// </summary>
        public void PlaySwimmingAnimation() {
            if (!IsInActiveSkillState()) {
                animator.SetFloat(SWIM_SPEED_PARAM, 1f);
            }
        }

        /// <summary>
        /// Plays the merge animation.
        /// </summary>
        public void PlayMergeAnimation() {
            if (!IsInActiveSkillState()) {
                animator.SetTrigger(MERGE_TRIGGER);
            }
        }

        /// <summary>
        /// Plays the split animation.
        /// </summary>
        public void PlaySplitAnimation() {
            // No trigger is set here, so this call currently has no effect even though
            // SPLIT_TRIGGER exists.
            if (!IsInActiveSkillState()) {
            }
        }

        /// <summary>
        /// Plays the one short attack animation for row.
        /// </summary>
        public void ActiveOneShotAbility() {
            animator.SetTrigger(ROW_ONE_SHOT_ABILITY_TIGGER);
        }

        /// <summary>
        /// Triggers the active skill intro animation.
        /// </summary>
        public void ActivateSkill() {
            animator.SetTrigger(ABILITY_INTRO_TRIGGER);
        }

        /// <summary>
        /// Deactivates the active skill.
        /// </summary>
        public void DeactivateActiveSkillAnimation() {
            animator.SetTrigger(ABILITY_OUTRO_TRIGGER);
        }

        /// <summary>
        /// Plays the skill animation.
        /// </summary>
        public void PlaySkillAnimation() {
            animator.SetTrigger(ABILITY_TRIGGER);
        }

        /// <summary>
        /// Plays the death animation.
        /// </summary>
        public void PlayDeathAnimation() {
            // This deactivates the whole object instead of playing a clip, which also stops its
            // coroutines.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Play an electric effect on the fish.
        /// </summary>
        /// <param name="active">If set to <c>true</c>, the effect is active.</param>
        public void PlayElectricEffect(bool active) {
            animator.SetBool(ELECTROCUTED_PARAM, active);
        }

        /// <summary>
        /// Plays the damage flash effect for the test fish.
        /// </summary>
        public void PlayDamageFlashEffect() {
            // Only play Hit animation if no skill is active (for Time Traveler)
            if (!IsInActiveSkillState()) {
                animator.SetTrigger(HIT_TRIGGER);
            }
        }
            
        /// <summary>
        /// Plays the idle animation.
        /// </summary>
        public void PlayIdleAnimation() {
            // Jumps straight to Swim with a speed of 0, which is treated as idle.
            animator.Play(SWIM_STATE_NAME);
            animator.SetFloat(SWIM_SPEED_PARAM, 0f);
        }

        /// <summary>
        /// Evolves the animation.
        /// </summary>
        /// <param name="action">Action.</param>
        public void PlayEvolveAnimation(System.Action action) {
            animator.SetTrigger(EVOLVE_TRIGGER);
            // The length is taken from the state playing now, because the Evolve trigger has not
            // taken effect within this frame.
            StartCoroutine(CallOnEvolveFinished(animator.GetCurrentAnimatorStateInfo(0).length, action));
        }

        private IEnumerator CallOnEvolveFinished(float secondsUntilComplete, System.Action action) {
            // The action fires at about two thirds of that length; for example, a 1.5 second state
            // gives roughly 1 second.
            yield return new WaitForSeconds(secondsUntilComplete * 0.66f);
            action.Invoke();
        }

        /// <summary>
        /// Sets the skin identifier.
        /// </summary>
        /// <param name="skinId">Skin identifier.</param>
        public virtual void SetSkinId(sbyte skinId) {
            // Coroutines cannot start on an inactive object, so the skin change is skipped while
            // it is inactive, and checked again once the skeleton is ready.
            if (isActiveAndEnabled) {
                StartCoroutine(GetSkeletonAnimator(sa => {
                    if (isActiveAndEnabled) {
                        // Uses the serialized fishType and EvoId fields, not parameters of this
                        // call.
                        ChangeDataAssets(fishType, EvoId, skinId);
                    }
                }));
            }
        }

        /// <summary>
        /// Changes the data assets if needed. Spine animation only.
        /// </summary>
        /// <param name="fish">Fish type.</param>
        /// <param name="evoId">Evolution index.</param>
        /// <param name="skinId">Skin identifier.</param>
        protected void ChangeDataAssets(FishType fish, sbyte evoId, sbyte skinId) {
            // Only swaps the asset when the id changes, so each asset taken is released exactly
            // once before the next is taken.
            if (SkinId != skinId) {
                // The parameters are ignored; the fields are used. On the first load SkinId is -1,
                // so a release with -1 is requested.
                FishSpineResources.Instance.ReleaseSkeletonDataAsset(fishType, EvoId, SkinId);
                skeletonAnimator.skeletonDataAsset = FishSpineResources.Instance.GetSkeletonDataAsset(fishType, EvoId, skinId);
                skeletonAnimator.Initialize(true);
                // Assigned again after Initialize so the animator is rebound to the rebuilt
                // skeleton.
                animator.runtimeAnimatorController = SpineAnimationController;
                SkinId = skinId;
            }
        }


        /// <summary>
        /// Gets the skeleton animator. Waits for initialization if needed. Calls the callback when the skeletal animator is ready.
        /// </summary>
        /// <returns>The skeleton animator.</returns>
        /// <param name="callback">Callback.</param>
        protected IEnumerator  GetSkeletonAnimator(System.Action<Spine.Unity.SkeletonAnimator> callback) {
            if (skeletonAnimator.valid) {
                callback(skeletonAnimator);
            } else {
                while (!skeletonAnimator.valid) {
                    // Polls once per frame until Spine reports the skeleton as valid.
                    yield return 0;
                }
                callback(skeletonAnimator);
            }
        }

        /// <summary>
        /// Sets the active.
        /// </summary>
        public void SetActive(bool active) {
            meshRenderer.enabled = active;
            animator.enabled = active;
            skeletonAnimator.enabled = active;
            // The hat shows only when the config allows it and the character is visible.
            SetHatVisible(hatVisible && active);
        }

        /// <summary>
        /// Sets the color.
        /// </summary>
        /// <param name="color">Color.</param>
        public void SetColor(Color color) {
            skeletonAnimator.Skeleton.SetColor(color);

            if (hatRenderer != null)
                hatRenderer.color = color;
        }

        /// <summary>
        /// Sets whether or not the hat is visible (per config setting)
        /// </summary>
        /// <param name="flag">If set to <c>true</c> flag.</param>
        public void SetHatVisibleConfig(bool flag) {
            hatVisible = flag;
            // Uses the mesh renderer state as the current visibility set by SetActive.
            SetHatVisible(hatVisible && meshRenderer.enabled);
        }

        /// <summary>
        /// Sets whether or not the hat/crown is visible (for selective visibility).
        /// </summary>
        public void SetHatVisible(bool flag) {
            if (hatRenderer != null)
                hatRenderer.enabled = flag;
        }

        /// <summary>
        /// Sets the crown.
        /// </summary>
        /// <param name="rank">Rank.</param>
        public void SetCrown(int rank) {
            if (hatRenderer != null) {
                // Crowns and hats share one renderer, so whichever was set last is the one shown.
                hatRenderer.sprite = ResourcesService.Instance.GetCrownSprite(rank);
            }
        }

        /// <summary>
        /// Sets the hat.
        /// </summary>
        /// <param name="id">Identifier.</param>
        public void SetHat(int id) {
            if (hatRenderer != null) {
                hatRenderer.sprite = ResourcesService.Instance.GetHatSprite(id);
            }
        }

        /// <summary>
        /// Sets the parent.
        /// </summary>
        /// <param name="parent">Parent.</param>
        public void SetParent(Transform parent) {
            transform.SetParent(parent);
        }

        /// <summary>
        /// Destroy the character.
        /// </summary>
        public virtual void DestroyCharacter() {
            if(SkinId >= 0) {
                // Balances the last GetSkeletonDataAsset in ChangeDataAssets; nothing is released
                // when no skin was ever loaded.
                FishSpineResources.Instance.ReleaseSkeletonDataAsset(fishType, EvoId, SkinId);
            }
        }
    }
}
