/*
 * Plays a poison particle effect at the caster's position captured in SetSkillData, sized by the
 * effect radius. The effect object is created on the first activation and reused. It is restarted
 * on each activation, then hidden once its particles stop, with a check every 0.5 s.
 */
using EatMe.Character;
using Calleza.Packets;
using UnityEngine;
using System.Collections;

namespace EatMe.Skills
{
    public class SkillFoodPoison : BaseSkill
    {	
        private GameObject foodPoision;
        private particleSize particleSize;
        private float radius;
        private Vector3 position;

        public override SkillType SkillType {
            get {
                return SkillType.FOOD_POISON;
            }
        }

        /// <summary>
        /// Depends on SetSkillData having run first, because position and radius are read from the
        /// fields it sets.
        /// </summary>
        protected override void PlaySkillEffectOnActivation()
        {
            base.PlaySkillEffectOnActivation();
            if (foodPoision == null)
            {
                var prefabToLoad = ServiceSkills.Instance.GetSkillPrefabObject(SkillType.ToString());
                foodPoision = Object.Instantiate(prefabToLoad);
                particleSize = foodPoision.GetComponentInChildren<particleSize>();
            }
            particleSize.SetParticleSize(radius);
            foodPoision.transform.position = position;
            // Switching the object off and then on restarts it even if it is still active from an
            // earlier cast.
            foodPoision.SetActive(false);
            foodPoision.SetActive(true);
            StartCoroutine(AutoDeactive());
        }

        /// <summary>
        /// Waits at least 0.5 s and then polls every 0.5 s. Particles that live for 1.2 s are
        /// therefore hidden at about 1.5 s.
        /// </summary>
        IEnumerator AutoDeactive()
        {
            yield return new WaitForSeconds(.5f);
            while (particleSize.IsAlive)
            {
                yield return new WaitForSeconds(.5f);
            }
            foodPoision.SetActive(false); 
        }

        /// <summary>
        /// Needs an earlier activation to have created the effect object, because it is used
        /// without a null check.
        /// </summary>
        public override void DeactivateSkill<T>()
        {
            base.DeactivateSkill<T>();
            foodPoision.SetActive(false);
        }

        /// <summary>
        /// Captures the caster's position now, so the cloud stays there even if the fish moves. The
        /// radius is kept here and not passed to the base class.
        /// </summary>
        public override void SetSkillData(Character.CharacterController fishController, bool isMyPlayerCaster, float cooldownTimer, float effectRadius)
        {
            position = fishController.transform.position;
            radius = effectRadius;
            base.SetSkillData(fishController, isMyPlayerCaster, cooldownTimer, 0f);
        }
    }
}
