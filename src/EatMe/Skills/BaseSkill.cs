/*
 * A component on a fish that holds one skill's cooldown and effect timing and chooses which effect
 * hooks run. SetSkillData must be called before ActivateSkill, because activation reads
 * FishController and IsMyPlayerActivatedSkill. Activation plays the own effect or the other-fish
 * effect depending on whose fish this is and who cast the skill; deactivation runs the matching
 * removal hook. The cooldown disables the skill button and turns it back on through a coroutine
 * after the cooldown plus the effect time.
 */
using EatMe.Character;
using EatMe.Scripts.Util;
using EatMe.UI.Game;
using Calleza.Packets;
using System.Collections;
using UnityEngine;
using BranoVex.Util;
using CharacterController = EatMe.Character.CharacterController;


namespace EatMe.Skills
{
    public abstract class BaseSkill : MonoBehaviour
    {
        private Coroutine cooldownCoroutine;

        /// <summary>
        /// The concrete skill component of type T on the same object; it is found or added on
        /// activation and disabled on deactivation.
        /// </summary>
        protected BaseSkill _component;
        protected float skillSelfEffectTime;
        protected float cooldownTimer;

        public abstract SkillType SkillType { get; }
        /// <summary>
        /// Scaled by the world multiplier on every read; for example, 10 s with a multiplier of 0.5
        /// gives 5 s.
        /// </summary>
        public float CooldownTimer { get { return cooldownTimer * MonoSingleton<WorldService>.Instance.SkillCooldownMultiplier; } }
        public bool IsSkillActive { get; private set; }

        public CharacterController FishController { get; private set; }
        public CharacterController CasterController { get; private set; }
        public virtual bool IsMyPlayerActivatedSkill { get; protected set; }

        public virtual void Reset()
        {
            if (cooldownCoroutine != null)
            {
                StopCoroutine(cooldownCoroutine);
                cooldownCoroutine = null;
            }
        }

        public virtual void SetSkillData(CharacterController fishController, bool isMyPlayerCaster, float cooldownTimer, float effectTimeInSec = 0f)
        {
            // FishController is this object's own CharacterController; the passed controller is
            // stored as the caster instead.
            FishController = gameObject.GetComponent<CharacterController>();
            CasterController = fishController;
            this.cooldownTimer = cooldownTimer;
            IsMyPlayerActivatedSkill = isMyPlayerCaster;

            // The effect time is updated only while the skill is inactive, so a skill already
            // running keeps the delay it started with.
            if (!IsSkillActive)
            {
                skillSelfEffectTime = effectTimeInSec;
            }
        }

        public virtual void ActivateSkill<T>() where T : BaseSkill
        {
            IsSkillActive = true;
            // Stops any running cooldown coroutine before the new activation begins.
            Reset();
            _component = gameObject.GetComponent<T>();
            // Reuses an existing component of type T, or adds one if none exists.
            if (_component == null) _component = gameObject.AddComponent<T>();
            _component.enabled = true;
            PlaySkillEffectOnActivation();
        }

        public virtual void DeactivateSkill<T>() where T : BaseSkill
        {
            IsSkillActive = false;
            if (FishController.IsMyPlayer && IsMyPlayerActivatedSkill)
            {
                RemoveSkillEffectActivatedByMyfish();
            }
            else
            {
                RemoveSkillEffectActivatedByOtherFish();
            }

            if (_component != null)
            {
                _component.enabled = false;
            }
        }

        protected virtual void PlaySkillEffectOnActivation()
        {
            if (FishController.IsMyPlayer && IsMyPlayerActivatedSkill)
            {
                StartSkillButtonCooldown();
                PlaySkillEffectActivatedByMyFish();
            }
            else if (CasterController != null && FishController.OwnerId == CasterController.OwnerId)
            {
                PlaySkillEffectActivatedByMyFish();
            }
            else
            {
                PlaySkillEffectActivatedByOtherFish();
            }
        }

        protected virtual void StartSkillButtonCooldown()
        {
            // The button cooldown runs only while IsSkillActive is true.
            if (IsSkillActive)
            {
                Singleton<GameController>.Instance.StatusSkillButton(false, CooldownTimer, skillSelfEffectTime);
                cooldownCoroutine = StartCoroutine(EnableSkillAfterCooldown(CooldownTimer, skillSelfEffectTime));
            }
        }

        protected virtual void PlaySkillEffectActivatedByMyFish()
        {
        }

        protected virtual void RemoveSkillEffectActivatedByMyfish()
        {
        }

        protected virtual void PlaySkillEffectActivatedByOtherFish()
        {
        }

        protected virtual void RemoveSkillEffectActivatedByOtherFish()
        {
        }
        
        private IEnumerator EnableSkillAfterCooldown(float cooldownDuration, float delay)
        {
            // Waits for the cooldown plus the effect time before re-enabling; for example, 8 s
            // plus 2 s gives 10 s.
            yield return new WaitForSeconds(cooldownDuration + delay);
            Singleton<GameController>.Instance.StatusSkillButton(true, 0f, 0f);
            cooldownCoroutine = null;
        }

        public virtual void DestroySkill()
        {

        }
    }
}
