/*
 * Shows the same shell status on the fish whether the own fish or another fish cast the shell
 * skill. Each play or remove hook runs the base hook first and then switches FishController's
 * shell effect on or off. The parameterless wrappers fix the base generic calls to this type.
 */
using UnityEngine;
using BranoVex.Util;
using EatMe.Scripts.Util;

namespace EatMe.Skills
{
    /// <summary>
    /// Skill shell
    /// </summary>
    public class SkillShell : BaseSkill
    {
        public SkillShell()
            :base()
        { }

        /// <summary>
        /// <see cref="SkillType.SHELL"/>
        /// </summary>
        public override SkillType SkillType { get { return SkillType.SHELL; } }

        /// <summary>
        /// <see cref="BaseSkill.ActivateSkill<SkillShell>()"/>
        /// </summary>
        public void ActivateSkill()
        {
            base.ActivateSkill<SkillShell>();
        }

        /// <summary>
        /// <see cref="BaseSkill.DeactivateSkill<SkillShell>()"/>
        /// </summary>
        public void DeactivateSkill()
        {
            base.DeactivateSkill<SkillShell>();
        }
        
        /// <summary>
        /// Own and other casters get the same shell visual; only the base hook that runs first
        /// differs.
        /// </summary>
        protected override void PlaySkillEffectActivatedByMyFish()
        {
            base.PlaySkillEffectActivatedByMyFish();
            PlayShellEffect();
        }

        protected override void PlaySkillEffectActivatedByOtherFish()
        {
            base.PlaySkillEffectActivatedByOtherFish();
            PlayShellEffect();
        }

        /// <summary>
        /// Both remove hooks end in DisableShellEffect, so the shell is turned off for either
        /// caster.
        /// </summary>
        protected override void RemoveSkillEffectActivatedByMyfish()
        {
            base.RemoveSkillEffectActivatedByMyfish();
            DisableShellEffect();
        }

        protected override void RemoveSkillEffectActivatedByOtherFish()
        {
            base.RemoveSkillEffectActivatedByOtherFish();
            DisableShellEffect();
        }

        private void DisableShellEffect()
        {
            FishController.StatusShellEffect(false);
        }
        
        /// <summary>
        /// Goes through the controller's status method, so the visual stays with the fish rather
        /// than with this skill.
        /// </summary>
        private void PlayShellEffect()
        {
            FishController.StatusShellEffect(true);
        }
    }
}
