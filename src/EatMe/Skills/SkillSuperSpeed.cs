/*
 * Routes every play and remove hook of the speed-up skill through one helper, for the own fish and
 * other fish alike. Each of the four hooks runs the base hook first and then calls
 * PlaySuperSpeedEffect. That helper goes on to LoadSpeedUpPrefab only when a FishController is
 * set. The public wrapper is named ActiveSkill and calls the base generic activation with this
 * type.
 */
using UnityEngine;
using BranoVex.Util;

namespace EatMe.Skills
{
    /// <summary>
    /// Skill super speed
    /// </summary>
    public class SkillSuperSpeed : BaseSkill
    {
        private GameObject _skillSpeedUp;
        /// <summary>
        /// Only runs the base constructor.
        /// </summary>
        public SkillSuperSpeed()
            :base()
        { }

        /// <summary>
        /// <see cref="SkillType.SPEED_UP"/>
        /// </summary>
        public override SkillType SkillType { get { return SkillType.SPEED_UP; } }

        /// <summary>
        /// <see cref="BaseSkill.ActivateSkill<SkillSuperSpeed>()"/>
        /// </summary>
        public void ActiveSkill()
        {
            base.ActivateSkill<SkillSuperSpeed>();
        }

        /// <summary>
        /// <see cref="BaseSkill.DeactivateSkill<SkillSuperSpeed>()"/>
        /// </summary>
        public void DeactivateSkill()
        {
            base.DeactivateSkill<SkillSuperSpeed>();
        }
        
        /// <summary>
        /// Turning on and off both pass through PlaySuperSpeedEffect, with true or false as the
        /// flag.
        /// </summary>
        protected override void PlaySkillEffectActivatedByMyFish()
        {
            base.PlaySkillEffectActivatedByMyFish();
            PlaySuperSpeedEffect(true);
        }

        protected override void PlaySkillEffectActivatedByOtherFish()
        {
            base.PlaySkillEffectActivatedByOtherFish();
            PlaySuperSpeedEffect(true);
        }

        protected override void RemoveSkillEffectActivatedByMyfish()
        {
            base.RemoveSkillEffectActivatedByMyfish();
            PlaySuperSpeedEffect(false);
        }

        protected override void RemoveSkillEffectActivatedByOtherFish()
        {
            base.RemoveSkillEffectActivatedByOtherFish();
            PlaySuperSpeedEffect(false);
        }
        
        private void PlaySuperSpeedEffect(bool flag)
        {
            if(FishController != null)
            {
                LoadSpeedUpPrefab();
            }
        }

        private void LoadSpeedUpPrefab()
        {
        }
    }
}
