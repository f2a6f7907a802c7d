using EatMe.UI.Game;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using UnityEngine;

namespace EatMe.Skills
{
    /// <summary>
    /// A skill that can be toggled on/off (define cooldown and infinite duration after activated). Store skill toggle status.
    /// </summary>
    public abstract class ToggleSkill : BaseSkill
    {
        protected ToggleSkill()
            : base()
        { }

        public bool isSkillToggleOn { get; private set; }
        

        /// <summary>
        /// Set skill data
        /// </summary>
        /// <param name="isSkillOn">Status of skill on or off</param>
        /// <param name="fishController">fish controller</param>
        /// <param name="isMyPlayerCaster">Is my player caster or not</param>
        /// <param name="cooldownTimer">Cooldown timer between skill activation</param>
        public void SetSkillData(bool isSkillOn, EatMe.Character.CharacterController fishController, bool isMyPlayerCaster, float cooldownTimer)
        {
            // Stored before the base call so the activation sees the new toggle state.
            isSkillToggleOn = isSkillOn;
            base.SetSkillData(fishController, isMyPlayerCaster, cooldownTimer, 0);
        }

        /// <summary>
        /// The toggle path is taken only when the local player owns the fish and the skill counts
        /// as a local cast. Toggling on starts the toggle status and effect; toggling off removes
        /// it and starts the button cooldown.
        /// </summary>
        protected override void PlaySkillEffectOnActivation()
        {
            if (FishController.IsMyPlayer && IsMyPlayerActivatedSkill)
            {
                if (isSkillToggleOn)
                {
                    StartToggleOnEffect();
                    PlaySkillEffectActivatedByMyFish();
                }
                else
                {
                    RemoveSkillEffectActivatedByMyfish();
                    StartSkillButtonCooldown();
                }
            }
            else
            {
                PlaySkillEffectActivatedByOtherFish();
            }
        }
        
        /// <summary>
        /// Removing the effect always clears the toggle status in the game controller.
        /// </summary>
        protected override void RemoveSkillEffectActivatedByMyfish()
        {
            base.RemoveSkillEffectActivatedByMyfish();
            StopToggleOnEffect();
        }

        private void StopToggleOnEffect()
        {
            Singleton<GameController>.Instance.SetToggleSkillStatus(false);
        }
        
        private void StartToggleOnEffect()
        {
            Singleton<GameController>.Instance.SetToggleSkillStatus(true);
        }
    }
}
