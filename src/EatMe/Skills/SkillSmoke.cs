/*
 * Flags the smoke skill as activated by the own player. Its activate and deactivate overrides only
 * pass through to the base skill, so all other behaviour comes from BaseSkill.
 */
using UnityEngine;
using BranoVex.Util;
using EatMe.Scripts.Util;

namespace EatMe.Skills
{
    /// <summary>
    /// Skill smoke
    /// </summary>
    public class SkillSmoke : BaseSkill
    {
        public override bool IsMyPlayerActivatedSkill
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// <see cref="SkillType.SMOKE"/>
        /// </summary>
        public override SkillType SkillType { get { return SkillType.SMOKE; } }

        public override void ActivateSkill<T>()
        {
            base.ActivateSkill<T>();
        }

        public override void DeactivateSkill<T>()
        {
            base.DeactivateSkill<T>();
        }
    }
}
