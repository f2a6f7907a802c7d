/*
 * Ends the lure skill by itself for the own fish after skillSelfEffectTime seconds. Playing the
 * effect starts a timer coroutine, and removing the effect cancels that timer so no late
 * deactivation fires.
 */
using System.Collections;
using UnityEngine;

namespace EatMe.Skills
{
    public class SkillLure : BaseSkill
    {
        public override SkillType SkillType => SkillType.LURE;

        private Coroutine deactivateTask;

        protected override void PlaySkillEffectActivatedByMyFish()
        {
            // Stops any earlier timer, so a replay restarts the full wait instead of running two
            // timers.
            if(deactivateTask != null)
            {
                StopCoroutine(deactivateTask);
                deactivateTask = null;
            }
            deactivateTask = StartCoroutine(DeactivateSkillByEffectTime());
        }

        protected override void RemoveSkillEffectActivatedByMyfish()
        {
            if (deactivateTask != null)
            {
                StopCoroutine(deactivateTask);
                deactivateTask = null;
            }
        }

        private IEnumerator DeactivateSkillByEffectTime()
        {
            yield return new WaitForSeconds(skillSelfEffectTime);

            //deactivate skill logic
            FishController.DeactivateSkill(SkillType);
            // Cleared so that a later remove call finds no pending timer.
            deactivateTask = null;
        }
    }
}
