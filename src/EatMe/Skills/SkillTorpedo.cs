/*
 * Flags the torpedo skill as activated by the own player; everything else comes from BaseSkill.
 */
using UnityEngine;

namespace EatMe.Skills
{
    public class SkillTorpedo : BaseSkill
    {
        public override SkillType SkillType => SkillType.TORPEDO;
        public override bool IsMyPlayerActivatedSkill
        {
            get
            {
                return true;
            }
        }
    }
}
