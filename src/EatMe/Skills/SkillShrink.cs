/*
 * Shows a shrink effect and a smoke puff on the fish for own and other casters alike. The effect
 * prefab is built on first use under the fish view. Enabling shows both parts and hides the smoke
 * 600 ms later, while disabling hides both.
 */
using UnityEngine;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using EatMe.Scripts.Util;

namespace EatMe.Skills
{
    /// <summary>
    /// Skill shrink
    /// </summary>
    public class SkillShrink : BaseSkill
    {
        private GameObject _shrinkEffect;
        private Animator _smokeEffect;
        /// <summary>
        /// <see cref="SkillType.SHRINK"/>
        /// </summary>
        public override SkillType SkillType { get { return SkillType.SHRINK; } }
        
        protected override void PlaySkillEffectActivatedByMyFish()
        {
            base.PlaySkillEffectActivatedByMyFish();
            StatusShrinkEffect(true);
        }

        protected override void PlaySkillEffectActivatedByOtherFish()
        {
            base.PlaySkillEffectActivatedByOtherFish();
            StatusShrinkEffect(true);
        }

        protected override void RemoveSkillEffectActivatedByMyfish()
        {
            base.RemoveSkillEffectActivatedByMyfish();
            StatusShrinkEffect(false);
        }

        protected override void RemoveSkillEffectActivatedByOtherFish()
        {
            base.RemoveSkillEffectActivatedByOtherFish();
            StatusShrinkEffect(false);
        }

        private void StatusShrinkEffect(bool _enabled)
        {
            // Built only when turning on; turning off before the first build does nothing.
            if(_enabled && _shrinkEffect == null)
            {
                LoadShrinkEffect();
            }

            if(_shrinkEffect != null)
            {
                _shrinkEffect.SetActive(_enabled);
                _smokeEffect.gameObject.SetActive(_enabled);
                FishController.DeactivateSkill();
                if (_enabled)
                {
                    // Only the smoke is hidden by this timer; the shrink object stays until a
                    // remove hook turns it off.
                    MonoSingleton<UnityTaskManager>.Instance.AddTask(DisableSmokeEffect, 600);
                }
            }
        }
        private void DisableSmokeEffect()
        {
            if (_smokeEffect != null)
            {
                _smokeEffect.gameObject.SetActive(false);
            }
        }
        private void LoadShrinkEffect()
        {
            _shrinkEffect = Instantiate<GameObject>(Singleton<ServiceSkills>.Instance.GetSkillPrefabObject(SkillType.ToString()));
            // This SetParent keeps the world position, so local position and scale are reset next
            // to sit centred on the fish at unit scale.
            _shrinkEffect.transform.SetParent(FishController.fishView);
            _shrinkEffect.transform.localPosition = Vector3.zero;
            _shrinkEffect.transform.localScale = Vector3.one;
            // Passing true includes inactive children, so the smoke Animator is found even if the
            // prefab starts it hidden.
            _smokeEffect = _shrinkEffect.GetComponentInChildren<Animator>(true);
            // Registers the effect's sprite renderers with the controller, inactive ones included.
            FishController.AddSpriteRenderers(_shrinkEffect.GetComponentsInChildren<SpriteRenderer>(true));
        }
    }
}
