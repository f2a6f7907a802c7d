/*
 * Flags the electric poo bomb skill as activated by the own player. Its parameterless wrappers fix
 * the base generic activate and deactivate calls to this type.
 */
using UnityEngine;
using BranoVex.Util;

namespace EatMe.Skills
{
    /// <summary>
    /// Skill poo electric
    /// </summary>
    public class SkillPooElectric : BaseSkill
    {
        /// <summary>
        /// <see cref="SkillType.POO_ELECTRIC_BOMB"/>
        /// </summary>
        public override SkillType SkillType { get { return SkillType.POO_ELECTRIC_BOMB; } }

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
        /// <see cref="BaseSkill.ActivateSkill<SkillPooElectric>()"/>
        /// </summary>
        public void ActivateSkill()
        {
			// Passes this class as the type argument of the base call.
			base.ActivateSkill<SkillPooElectric>();
        }

        /// <summary>
        /// <see cref="BaseSkill.DeactivateSkill<SkillPooElectric>()"/>
        /// </summary>
        public void DeactivateSkill()
        {
			base.DeactivateSkill<SkillPooElectric>();
        }
    }
}
