/*
 * Shows a one-off explosion animation on the fish for the poo skill and ends the skill when the
 * animation finishes. Activating runs the base logic, builds the explosion under the fish view on
 * first use, shows it and schedules DeactivateSkill<SkillPoo> after the clip length. Deactivating
 * hides the explosion again.
 */
using EatMe.Scripts.Util;
using EatMe.UI.Game;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using UnityEngine;

namespace EatMe.Skills
{
    public class SkillPoo : BaseSkill
    {
        private GameObject miniExplosion;
        private Animator miniExplosionAnimator;

		public override bool IsMyPlayerActivatedSkill
		{
			get
			{
				return true;
			}
		}

		public override SkillType SkillType { get { return SkillType.POO; } }

        public override void ActivateSkill<T>()
        {
            base.ActivateSkill<T>();
            EnableMiniExplosion(true);
        }

        public override void DeactivateSkill<T>()
        {
            base.DeactivateSkill<T>();
            EnableMiniExplosion(false);
        }

        private void LoadMiniExplosion()
        {
            // Built once and then kept for reuse on later casts.
            if(miniExplosion == null)
            {
                miniExplosion = Instantiate<GameObject>(Singleton<ServiceSkills>.Instance.GetSkillPrefabObject(SkillType.ToString()));
                // Passing false keeps the prefab's local values, and the position is then zeroed
                // so the explosion sits on the fish.
                miniExplosion.transform.SetParent(FishController.fishView.transform, false);
                miniExplosion.transform.localPosition = Vector3.zero;
                miniExplosionAnimator = miniExplosion.GetComponentInChildren<Animator>();
            }
        }

        private void EnableMiniExplosion(bool enable)
        {
            if (enable)
            {
                LoadMiniExplosion();
            }

            if(miniExplosion != null)
            {
                miniExplosion.SetActive(enable);
            }

            // Only enabling schedules the end, so the deactivation it triggers does not schedule
            // another. The delay is the current clip length in milliseconds: 0.75 s gives 750.
            if(enable)
            {
                MonoSingleton<UnityTaskManager>.Instance.AddTask(() =>
                {
                    DeactivateSkill<SkillPoo>();
                }, (long)(miniExplosionAnimator.GetCurrentAnimatorStateInfo(0).length * 1000));
            }
        }
        
    }
}
