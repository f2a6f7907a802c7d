/*
 * Plays the teleport in and out animations on an effect object placed beside the fish view, the
 * same for own and other casters. Starting plays the in clip and schedules an End trigger shortly
 * before the charging time is over. Stopping plays the back clip, cancels any pending step and
 * hides the effect 1250 ms later. switchOnOffTask holds that pending step.
 */
using EatMe.Scripts.Util;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using UnityEngine;

namespace EatMe.Skills
{
    public class SkillTeleportation : BaseSkill
    {
        public override SkillType SkillType { get { return SkillType.TELEPORTATION; } }

        private GameObject _teleportationEffect;
        private Animator _teleportationAnimator;
        private float tweenDuration;
        private float tweenTimer;
        private float tweenAmount;
        private float tweenFrom;
        private float tweenTo;
        private RepeatableTask tweenTask;
        /// <summary>
        /// Holds the pending delayed step: the End trigger after a start, or the hide after a stop.
        /// </summary>
        private SingleTask switchOnOffTask;

		protected override void PlaySkillEffectActivatedByMyFish()
		{
			base.PlaySkillEffectActivatedByMyFish();
            PlayTeleportationEffect(true);
		}

        protected override void RemoveSkillEffectActivatedByMyfish()
        {
            base.RemoveSkillEffectActivatedByMyfish();
            PlayTeleportationEffect(false);
        }

        protected override void PlaySkillEffectActivatedByOtherFish()
        {
            base.PlaySkillEffectActivatedByOtherFish();
            PlayTeleportationEffect(true);
        }

        protected override void RemoveSkillEffectActivatedByOtherFish()
        {
            base.RemoveSkillEffectActivatedByOtherFish();
            PlayTeleportationEffect(false);
        }

        private void PlayTeleportationEffect(bool _status)
        {
            BranoVex.Util.Debug.Log("#skill teleportation:" + _status);

            if(_teleportationEffect == null)
            {
                LoadTeleportationEffect();
            }
            
            if(_teleportationEffect != null)
            {
                // Also shown on stop, because the back clip must play on a visible object before
                // the delayed hide.
                _teleportationEffect.SetActive(true);
                _teleportationAnimator.Play(_status ? "SkillTeleportation" : "SkillTeleportationBack");
            }

            if(!_status)
            {
                // Cancels whichever step is pending, so an End trigger cannot fire after the back
                // clip starts and an older hide cannot end the effect early.
                if(switchOnOffTask != null)
                {
                    switchOnOffTask.Cancel();
                }
                switchOnOffTask = MonoSingleton<UnityTaskManager>.Instance.AddTask(DisableTeleportationEffect, 1250);
            }
            else
            {
                // Fires 500 ms before charging ends: a charging time of 2 s gives 2000 - 500 =
                // 1500 ms.
                switchOnOffTask = MonoSingleton<UnityTaskManager>.Instance.AddTask(() =>
                 {
                     _teleportationAnimator.SetTrigger("End");
                 }, (long) (Singleton<ServiceSkills>.Instance.GetSkillCharingTimeInSec(FishController.FishEvolutionUniqueId) * 1000) - 500);
            }
        }

        private void TweenFlashAmount(float target, float duration)
        {
            if (tweenTask != null)
            {
                tweenTask.Cancel();
            }

            tweenFrom = tweenAmount;
            tweenTo = target;
            tweenDuration = duration;
            tweenTimer = 0;
            tweenTask = MonoSingleton<UnityTaskManager>.Instance.AddRepetableTask(TweenAmountUpdate, 0, false);
        }

        private bool TweenAmountUpdate()
        {
            tweenTimer += Time.deltaTime;
            tweenAmount = Mathf.Lerp(tweenFrom, tweenTo, tweenTimer / tweenDuration);
            FishController.UpdateRenderersFlashAmount(tweenAmount);
            return tweenTimer < tweenDuration;
        }

        private void DisableTeleportationEffect()
        {
            _teleportationEffect.SetActive(false);
        }

        private void LoadTeleportationEffect()
        {
            _teleportationEffect = Instantiate<GameObject>(Singleton<ServiceSkills>.Instance.GetSkillPrefabObject(SkillType.ToString()));
            // Parented to the fish view's parent, so the effect sits beside the fish rather than
            // inside it and does not take on the fish view's own transform. Passing false keeps
            // the prefab's local values.
            _teleportationEffect.transform.SetParent(FishController.fishView.transform.parent, false);
            _teleportationEffect.transform.SetAsLastSibling();
            _teleportationAnimator = _teleportationEffect.GetComponentInChildren<Animator>();
            // Registers every Renderer of the effect with the controller, inactive ones included.
            FishController.AddSpriteRenderers(_teleportationEffect.GetComponentsInChildren<Renderer>(true));
        }
    }
}
