/*
 * Shows a blow-up effect on the fish for both the own-fish and other-fish paths, and hides it when
 * either removal path runs. The prefab is created on the first enable and reused after that. Its
 * animated smoke child is shown with it and hidden again by a coroutine 0.75 s after each enable.
 */
using System.Collections;
using BranoVex.Network.Packets;
using UnityEngine;
using EatMe.Character;

namespace EatMe.Skills
{
    public class SkillBlowUp : BaseSkill
    {
        /// <summary>
        /// Created lazily on the first enable, and stays null until then.
        /// </summary>
        private GameObject _blowUpEffect;
        /// <summary>
        /// First Animator found under the effect, inactive children included. It is toggled
        /// separately so the smoke can end before the effect does.
        /// </summary>
        private Animator _smokeEffect;

        public override SkillType SkillType
        {
            get { return SkillType.BLOW_UP; }
        }

        protected override void PlaySkillEffectActivatedByMyFish()
        {
            base.PlaySkillEffectActivatedByMyFish();
            StatusBlowUpEffect(true);
        }

        protected override void PlaySkillEffectActivatedByOtherFish()
        {
            base.PlaySkillEffectActivatedByOtherFish();
            StatusBlowUpEffect(true);
        }

        protected override void RemoveSkillEffectActivatedByMyfish()
        {
            base.RemoveSkillEffectActivatedByMyfish();
            StatusBlowUpEffect(false);
        }

        protected override void RemoveSkillEffectActivatedByOtherFish()
        {
            base.RemoveSkillEffectActivatedByOtherFish();
            StatusBlowUpEffect(false);
        }

        /// <summary>
        /// A disable before any enable does nothing, because no effect object exists yet.
        /// </summary>
        void StatusBlowUpEffect(bool _enabled)
        {
            if (_enabled && _blowUpEffect == null)
            {
                LoadBlowUpEffect();
            }

            if (_blowUpEffect != null)
            {
                _blowUpEffect.SetActive(_enabled);
                _smokeEffect.gameObject.SetActive(_enabled);
                if (_enabled)
                {
                    // Each enable starts its own timer, which hides only the smoke and not the
                    // effect.
                    StartCoroutine(DisableMe());
                }
            }
        }
        
        IEnumerator DisableMe()
        {
            yield return new WaitForSeconds(0.75f);
            DisableSmokeEffect();
        }

        void DisableSmokeEffect()
        {
            if (_smokeEffect != null)
            {
                _smokeEffect.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Parents the effect to the fish view with zero local position and unit local scale. This
        /// makes it follow and scale with the fish, whatever transform the prefab had in world
        /// space.
        /// </summary>
        void LoadBlowUpEffect()
        {
            _blowUpEffect = Object.Instantiate(ServiceSkills.Instance.GetSkillPrefabObject(SkillType.ToString()));
            _blowUpEffect.transform.SetParent(FishController.fishView);
            _blowUpEffect.transform.localPosition = Vector3.zero;
            _blowUpEffect.transform.localScale = Vector3.one;
            _smokeEffect = _blowUpEffect.GetComponentInChildren<Animator>(true);
        }
    }
}
