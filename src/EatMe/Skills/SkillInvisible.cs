/*
 * Runs the invisibility effect. All four play and remove paths set the fish controller's invisible
 * status, then start a 0.5 s tween that sends the controller progress from 0 up to about 1 every
 * frame. Only one tween runs at a time, and starting a new one stops the previous one.
 * Deactivation stops any tween still running.
 */
using System.Collections;
using Calleza.Packets;
using UnityEngine;

namespace EatMe.Skills
{
    public class SkillInvisible : BaseSkill
    {
        private Coroutine tweenTask;
        private float tweenTimer;
        /// <summary>
        /// Tween length in seconds. Progress is elapsed time divided by this value.
        /// </summary>
        private float tweenDuration = .5f;
        
        public override SkillType SkillType
        {
            get { return SkillType.INVISIBLE; }
        }

        public void ActivateSkill()
        {
            base.ActivateSkill<SkillInvisible>();
        }
        
        public void DeactivateSkill()
        {
            base.DeactivateSkill<SkillInvisible>();
            // Stopping the tween means no more InvisibleEffectUpdate calls are made for this
            // activation.
            if (tweenTask != null)
            {
                StopCoroutine(tweenTask);
                tweenTask = null;
            }
        }
        
        protected override void PlaySkillEffectActivatedByMyFish()
        {
            base.PlaySkillEffectActivatedByMyFish();
            FishController.StatusInvisibleEffect(true);
            StatusInvisibleEffect();
        }

        protected override void PlaySkillEffectActivatedByOtherFish()
        {
            base.PlaySkillEffectActivatedByOtherFish();
            FishController.StatusInvisibleEffect(true);
            StatusInvisibleEffect();
        }

        protected override void RemoveSkillEffectActivatedByMyfish()
        {
            base.RemoveSkillEffectActivatedByMyfish();
            FishController.StatusInvisibleEffect(false);
            StatusInvisibleEffect();
        }

        protected override void RemoveSkillEffectActivatedByOtherFish()
        {
            base.RemoveSkillEffectActivatedByOtherFish();
            FishController.StatusInvisibleEffect(false);
            StatusInvisibleEffect();
        }
        
        /// <summary>
        /// Restarts from zero, so toggling mid-tween starts a fresh 0.5 s fade rather than
        /// resuming.
        /// </summary>
        void StatusInvisibleEffect()
        {
            if (tweenTask != null)
            {
                StopCoroutine(tweenTask);
            }
            tweenTimer = 0;
            tweenTask = StartCoroutine(TweenUpdate());
        }
        
        /// <summary>
        /// The do-while always sends at least one update. The last value can pass 1: after 0.52 s
        /// it sends 1.04.
        /// </summary>
        IEnumerator TweenUpdate()
        {
            do
            {
                tweenTimer += Time.deltaTime;
                FishController.InvisibleEffectUpdate(tweenTimer / tweenDuration);
                yield return null;
            } while (tweenTimer < tweenDuration);
            tweenTask = null;
        }
    }
}
