/*
 * Declares the dash attack skill type and otherwise uses BaseSkill as it is, with no visual effect
 * of its own.
 */
using BranoVex.Network;
using Calleza.Packets;
using BranoVex.Network.Packets;
using EatMe.Character;
using UnityEngine;
using Calleza.Enums;

namespace EatMe.Skills
{
    public class SkillDashAttack : BaseSkill
    {	
    	public override SkillType SkillType {
            get {
                return SkillType.DASH_ATTACK;
            }
        }
    }
}
