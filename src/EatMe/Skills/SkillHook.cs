/*
 * Plays a mini explosion beside the fish each time the hook skill is activated. A task then hides
 * it after the length of the animator's current state. The explosion is created on first use under
 * the fish view's parent, drawn last, and its renderers are handed to the fish controller. The
 * play and remove overrides only forward to the base class.
 */
using Calleza.Packets;
using UnityEngine;
using BranoVex.Util.TaskManager;
using BranoVex.Network.Packets;
using EatMe.Scripts.Util;


namespace EatMe.Skills
{
    public class SkillHook : BaseSkill
    {	
        private GameObject _HookMiniExpolsion;
        private Animator _HookMiniExpolsionAnimator;
        
        public override SkillType SkillType {
            get {
                return SkillType.PULL_HOOK;
            }
        }

        public override void ActivateSkill<T>()
        {
            base.ActivateSkill<T>();
            ShowHookMiniExpolsion(true);
            // The delay is in milliseconds: a state length of 0.6 s gives 600. It is read right
            // after Play is called.
            MonoSingleton<UnityTaskManager>.Instance.AddTask(() => {
                ShowHookMiniExpolsion(false);
            }, (long)(_HookMiniExpolsionAnimator.GetCurrentAnimatorStateInfo(0).length*1000));
        }

        public override void DeactivateSkill<T>()
        {
            base.DeactivateSkill<T>();
        }

        protected override void PlaySkillEffectActivatedByMyFish()
        {
            base.PlaySkillEffectActivatedByMyFish();
        }

        protected override void PlaySkillEffectActivatedByOtherFish()
        {
            base.PlaySkillEffectActivatedByOtherFish();
        }

        protected override void RemoveSkillEffectActivatedByMyfish()
        {
            base.RemoveSkillEffectActivatedByMyfish();
        }

        protected override void RemoveSkillEffectActivatedByOtherFish()
        {
            base.RemoveSkillEffectActivatedByOtherFish();
        }

        /// <summary>
        /// Showing or hiding before the first load creates the explosion object first, so both
        /// calls are valid on a fresh instance.
        /// </summary>
        void ShowHookMiniExpolsion (bool flag)
        {
            if(_HookMiniExpolsion == null) {
                LoadHookMiniExpolsion();
            }
            _HookMiniExpolsion.SetActive(flag);
            if(flag) {
                _HookMiniExpolsionAnimator.Play ("HookMiniExplosion");
            }
        }

        void LoadHookMiniExpolsion ()
        {
            _HookMiniExpolsion = Object.Instantiate(ServiceSkills.Instance.GetSkillPrefabObject(SkillType.ToString()));
            _HookMiniExpolsion.transform.SetParent(FishController.fishView.transform.parent, false);
            // to show it on top of other fishes
            _HookMiniExpolsion.transform.SetAsLastSibling();

            _HookMiniExpolsionAnimator = _HookMiniExpolsion.GetComponentInChildren<Animator>();
            // Includes inactive renderers, so the controller receives all of them even while the
            // explosion is hidden.
            FishController.AddSpriteRenderers(_HookMiniExpolsion.GetComponentsInChildren<Renderer>(true));
        }
    }
}
