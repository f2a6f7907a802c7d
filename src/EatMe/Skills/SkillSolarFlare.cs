/*
 * Gives the solar flare skill two visuals. For the own fish, a flare object scaled to the effect
 * radius appears at the caster and is removed after 0.9 seconds. For other fish, a flared-fish
 * overlay is attached to the fish view and the controller's solar flare status is switched.
 */
using BranoVex.Util;
using System.Collections;
using UnityEngine;

namespace EatMe.Skills
{
    public class SkillSolarFlare : BaseSkill
    {
        public float EffectedRadius;
        public override SkillType SkillType { get { return SkillType.SOLAR_FLARE; } }

        private GameObject _skillObject;
        private GameObject _skillTarget;

        public void ActivateSkill()
        {
            base.ActivateSkill<SkillSolarFlare>();
        }

        /// <summary>
        /// The cooldown goes to the base as its third argument with 0 as the fourth, and the radius
        /// is kept here for scaling.
        /// </summary>
        public override void SetSkillData(EatMe.Character.CharacterController fishController, bool isMyPlayerCaster, float effectiveRadius, float cooldown)
        {
            base.SetSkillData(fishController, isMyPlayerCaster, cooldown, 0);
            EffectedRadius = effectiveRadius;
        }

        protected override void PlaySkillEffectActivatedByMyFish()
        {
            base.PlaySkillEffectActivatedByMyFish();
            // Built once; later casts reuse it and reposition it.
            if (_skillObject == null)
            {
                _skillObject = Instantiate<GameObject>(Singleton<ServiceSkills>.Instance.GetSkillPrefabObject(SkillType.ToString()));
            }
            // Named by type and eater id: eater 42 gives SOLAR_FLARE_42.
            _skillObject.name = SkillType + "_" + FishController.EaterId;
            _skillObject.transform.position = gameObject.transform.position;
            // The radius becomes the x and y scale: radius 3 gives a scale of (3, 3, 1).
            _skillObject.transform.localScale = new Vector3(EffectedRadius, EffectedRadius, 1);
            _skillObject.SetActive(true);

            StartCoroutine(StopSkillEffectOnMyPlayer());
        }

        IEnumerator StopSkillEffectOnMyPlayer()
        {
            // The flare shown for the own fish lasts a fixed 0.9 seconds.
            yield return new WaitForSeconds(0.9f);

            RemoveSkillEffectActivatedByMyfish();
        }

        protected override void RemoveSkillEffectActivatedByMyfish()
        {
            base.RemoveSkillEffectActivatedByMyfish();
            _skillObject.SetActive(false);
            // The scale goes back to one, and the next cast sets it from the radius again.
            _skillObject.transform.localScale = Vector3.one;
        }

        protected override void PlaySkillEffectActivatedByOtherFish()
        {
            base.PlaySkillEffectActivatedByOtherFish();
            StatusSolarFlareEffect(true);
        }

        private void StatusSolarFlareEffect(bool _status)
        {
            // Loads even when turning off, so the overlay exists before SetActive is called on it.
            LoadSolarFlareTargetPrefab();
            _skillTarget.SetActive(_status);
            FishController.StatusSolarFlareEffect(_status);
        }

        protected override void RemoveSkillEffectActivatedByOtherFish()
        {
            base.RemoveSkillEffectActivatedByOtherFish();
            StatusSolarFlareEffect(false);
        }

        private void LoadSolarFlareTargetPrefab()
        {
            if (_skillTarget == null)
            {
                _skillTarget = Instantiate<GameObject>(Singleton<ServiceSkills>.Instance.GetSkillPrefabObject(SkillUtil.SOLAR_FLARED_FISH));
                _skillTarget.transform.SetParent(FishController.fishView.transform, false);
                // Placed last among the fish view's children.
                _skillTarget.transform.SetAsLastSibling();
                FishController.AddSpriteRenderers(_skillTarget.GetComponentsInChildren<SpriteRenderer>(true));
            }
        }
    }
}
