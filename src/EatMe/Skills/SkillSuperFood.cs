/*
 * Plays the controller's super food effect when the own fish or another fish casts the super food
 * skill. It has no remove hooks of its own, so removal is left to the base. Its parameterless
 * wrappers fix the base generic calls to this type.
 */
using UnityEngine;
using BranoVex.Util;

namespace EatMe.Skills
{
    /// <summary>
    /// Skill super food
    /// </summary>
    public class SkillSuperFood : BaseSkill
    {
        public SkillSuperFood()
            :base()
        { }

        /// <summary>
        /// <see cref="SkillType.FOOD_SPAWNER"/>
        /// </summary>
        public override SkillType SkillType { get { return SkillType.FOOD_SPAWNER; } }

        /// <summary>
        /// <see cref="BaseSkill.ActivateSkill<SkillSuperFood>()"/>
        /// </summary>
        public void ActivateSkill()
        {
            base.ActivateSkill<SkillSuperFood>();
        }

        /// <summary>
        /// <see cref="BaseSkill.DeactivateSkill<SkillSuperFood>()"/>
        /// </summary>
        public void DeactivateSkill()
        {
            base.DeactivateSkill<SkillSuperFood>();
        }
        
        protected override void PlaySkillEffectActivatedByMyFish()
        {
            base.PlaySkillEffectActivatedByMyFish();
            PlaySuperFoodEffect();
        }

        protected override void PlaySkillEffectActivatedByOtherFish()
        {
            base.PlaySkillEffectActivatedByOtherFish();
            PlaySuperFoodEffect();
        }

        private void PlaySuperFoodEffect()
        {
            // Skipped when there is no controller or the fish is dead, so a dead fish never shows
            // the effect.
            if(FishController != null && FishController.IsAlive)
            {
                FishController.PlaySuperFoodEffect();
            }
        }
    }
}
