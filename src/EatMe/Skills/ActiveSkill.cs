/*
 * A toggle-style skill. When the local player activates their own skill, active mode either turns
 * on (the game controller's active-skill status is set and the own effect plays) or turns off (the
 * status is cleared and the button cooldown starts). Activations by other fish only play the
 * other-fish effect. Unlike BaseSkill, the cooldown here starts when the skill is switched off.
 */
using EatMe.Character;
using EatMe.UI.Game;
using BranoVex.Util;


namespace EatMe.Skills
{
	public abstract class ActiveSkill : BaseSkill
    {
        /// <summary>
        /// Chooses between switching on and switching off on each activation.
        /// </summary>
        protected virtual bool IsSkillInActiveMode { get; set; }

        protected override void PlaySkillEffectOnActivation()
        {
            if (FishController.IsMyPlayer && IsMyPlayerActivatedSkill)
            {
                if (IsSkillInActiveMode)
                {
                    StartActiveOnEffect();
                    PlaySkillEffectActivatedByMyFish();
                }
                else
                {
                    RemoveSkillEffectActivatedByMyfish();
                }
            }
            else
            {
                PlaySkillEffectActivatedByOtherFish();
            }
        }

        protected override void RemoveSkillEffectActivatedByMyfish()
        {
            StopActiveOnEffect();
            StartSkillButtonCooldown();
        }

        private void StopActiveOnEffect()
        {
            Singleton<GameController>.Instance.SetActiveSkillStatus(false);
        }

        private void StartActiveOnEffect()
        {
            Singleton<GameController>.Instance.SetActiveSkillStatus(true);
        }
	}
}
