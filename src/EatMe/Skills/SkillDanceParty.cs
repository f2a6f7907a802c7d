/*
 * Shows the dance party area for the own-fish path. A single reused object is named after the
 * skill and eater, placed at the caster, scaled by the radius, and hidden 0.9 s later with its
 * scale reset. The other-fish path calls a handler that shows nothing. SetSkillData must run
 * before activation, because the radius is read when the effect plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using  EatMe.Character;
using BranoVex.Network;
using Calleza.Packets;
using BranoVex.Network.Packets;
using Calleza.Enums;
using BranoVex.Util;

namespace EatMe.Skills
{
    public class SkillDanceParty : BaseSkill
    {
        /// <summary>
        /// Becomes the x/y scale of the area object, so a radius of 2 gives a scale of (2, 2, 1).
        /// </summary>
        public float EffectedRadius;
        private GameObject _skillObject;
        
        public override SkillType SkillType
        {
            get { return SkillType.DANCE_PARTY; }
        }

        public void ActivateSkill()
        {
            base.ActivateSkill<SkillDanceParty>();
        }

        public void DeactivateSkill()
        {
            base.DeactivateSkill<SkillDanceParty>();
        }

        /// <summary>
        /// Passes 0 as the base class's last argument and keeps the radius on this instance.
        /// </summary>
        public override void SetSkillData(Character.CharacterController fishController, bool isMyPlayerCaster, float effectiveRadius, float cooldown)
        {
            base.SetSkillData(fishController, isMyPlayerCaster, cooldown, 0f);
            EffectedRadius = effectiveRadius;
            BranoVex.Util.Debug.Log("#skill Dance party radius:" + EffectedRadius);
        }

        protected override void PlaySkillEffectActivatedByMyFish()
        {
            base.PlaySkillEffectActivatedByMyFish();
            if (_skillObject == null)
            {
                _skillObject = Object.Instantiate(ServiceSkills.Instance.GetSkillPrefabObject(SkillType.ToString()));
            }
            // Produces names such as "DANCE_PARTY_42" for eater 42.
            _skillObject.name = SkillType + "_" + FishController.EaterId;
            // The object has no parent, so it stays where the caster was at activation and does
            // not follow the fish afterwards.
            _skillObject.transform.position = gameObject.transform.position;
            _skillObject.transform.localScale = new Vector3(EffectedRadius, EffectedRadius, 1f);
            _skillObject.SetActive(true);
            StartCoroutine(StopSkillEffectOnMyPlayer());
        }

        IEnumerator StopSkillEffectOnMyPlayer()
        {
            yield return new WaitForSeconds(.9f);
            // Goes through the own-fish removal override, so the object is hidden and its scale
            // reset.
            RemoveSkillEffectActivatedByMyfish();
        }

        protected override void RemoveSkillEffectActivatedByMyfish()
        {
            base.RemoveSkillEffectActivatedByMyfish();
            _skillObject.SetActive(false);
            // important : The skill effect is one instance (not prefab). So we must reset the scale to 1, cuz next time it might has different scale
            _skillObject.transform.localScale = Vector3.one;
        }

        protected override void PlaySkillEffectActivatedByOtherFish()
        {
            base.PlaySkillEffectActivatedByOtherFish();
            StatusDancePartyEffect(true);
        }

        protected override void RemoveSkillEffectActivatedByOtherFish()
        {
            base.RemoveSkillEffectActivatedByOtherFish();
            StatusDancePartyEffect(false);
        }

        /// <summary>
        /// Called from both other-fish paths. Its empty body leaves those paths without a visible
        /// effect.
        /// </summary>
        private void StatusDancePartyEffect(bool _enabled)
        {
            // no need to show visual : it seems doubled effect (local and remote)
        }
    }
}
