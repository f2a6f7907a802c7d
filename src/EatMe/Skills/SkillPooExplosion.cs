/*
 * Flags the explosion poo bomb skill as activated by the own player. Its parameterless wrappers
 * fix the base generic activate and deactivate calls to this type, and its constructor adds
 * nothing to the base.
 */
using UnityEngine;
using BranoVex.Util;

namespace EatMe.Skills
{
    /// <summary>
    /// Skill poo explosion
    /// </summary>
    public class SkillPooExplosion : BaseSkill
    {
        /// <summary>
        /// Only runs the base constructor.
        /// </summary>
        public SkillPooExplosion()
            :base()
        { }

        /// <summary>
        /// <see cref="SkillType.POO_EXPLOSION_BOMB"/>
        /// </summary>
        public override SkillType SkillType { get { return SkillType.POO_EXPLOSION_BOMB; } }

        /// <summary>
        /// Always true, so this skill counts as activated by the own player.
        /// </summary>
        public override bool IsMyPlayerActivatedSkill
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// <see cref="BaseSkill.ActivateSkill<SkillPooExplosion>()"/>
        /// </summary>
        public void ActivateSkill()
        {
            base.ActivateSkill<SkillPooExplosion>();
        }
        
        /// <summary>
        /// <see cref="BaseSkill.DeactivateSkill<SkillPooExplosion>()"/>
        /// </summary>
        public void DeactivateSkill()
        {
            base.DeactivateSkill<SkillPooExplosion>();
        }
    }
}
