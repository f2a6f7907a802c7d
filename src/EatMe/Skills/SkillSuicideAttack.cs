/*
 * Keeps the suicide attack skill in active mode until a render frame chosen by the caller.
 * SetSkillData stores that end frame, then passes the controller, caster flag and cooldown to the
 * base with 0 as the fourth argument.
 */
using EatMe.Scripts.Util;
using UnityEngine;

namespace EatMe.Skills
{
    public class SkillSuicideAttack : ActiveSkill
    {
        private int activeEffectEndFrameId;

        public override SkillType SkillType { get { return SkillType.SUICIDE_ATTACK; } }
        /// <summary>
        /// The end frame is exclusive: end frame 300 counts as active at render frame 299 and not
        /// at 300.
        /// </summary>
        protected override bool IsSkillInActiveMode { get => activeEffectEndFrameId > MonoSingleton<WorldService>.Instance.CurrentRenderFrame; }

        public void SetSkillData(int endFrameId, EatMe.Character.CharacterController fishController, bool isMyPlayerCaster, float cooldownTimer)
        {
            activeEffectEndFrameId = endFrameId;
            base.SetSkillData(fishController, isMyPlayerCaster, cooldownTimer, 0);
        }

    }
}
