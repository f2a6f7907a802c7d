/*
 * Runs the confusion skill's visuals, with a different effect for each path. The own-fish path
 * reuses one confusion-area object, places it at the caster with the radius and facing given to
 * SetSkillData, and hides it again after 0.9 s. The other-fish path shows a confused-fish marker
 * beside the fish view and hides it on removal. SetSkillData has to run before activation so the
 * radius is set.
 */
using System.Collections;
using Calleza.Enums;
using UnityEngine;

namespace EatMe.Skills
{
    public class SkillConfusion : BaseSkill
    {
        /// <summary>
        /// Used as the x/y scale of the area view.
        /// </summary>
        private float EffectedRadius;
        private float Heading;
        private float AngDeg;
        
        private static GameObject _skillPrefab;
        private GameObject _skillObject;
        private GameObject _confusedFish;
        private SkillConfusionView confusionView;
        
        public override SkillType SkillType
        {
            get { return SkillType.CONFUSION; }
        }

        /// <summary>
        /// Passes 0 as the base class's last argument and keeps the confusion parameters on this
        /// instance.
        /// </summary>
        public void SetSkillData(Character.CharacterController fishController, bool isMyPlayerCaster, float effectiveRadius, float heading, float angDeg, float cooldown)
        {
            base.SetSkillData(fishController, isMyPlayerCaster, cooldown, 0f);
            EffectedRadius = effectiveRadius;
            Heading = heading;
            AngDeg = angDeg;
        }
        
        public void ActivateSkill()
        {
            base.ActivateSkill<SkillConfusion>();
        }
        
        /// <summary>
        /// Destroys the area object only once its view component has been found. The confused-fish
        /// marker is not destroyed here.
        /// </summary>
        public override void DestroySkill()
        {
            if (confusionView != null)
            {
                Destroy(_skillObject);
            }
        }

        protected override void PlaySkillEffectActivatedByOtherFish()
        {
            base.PlaySkillEffectActivatedByOtherFish();
            StatusReverseControlsEffect(true);
        }
        
        protected override void PlaySkillEffectActivatedByMyFish()
        {
            base.PlaySkillEffectActivatedByMyFish();
            // The area object is created once per skill instance and reused, which is why removal
            // resets its scale.
            if (_skillObject == null)
            {
                _skillObject = Object.Instantiate(ServiceSkills.Instance.GetSkillPrefabObject(SkillType.ToString()));
                confusionView = _skillObject.GetComponent<SkillConfusionView>();
            }
            confusionView.ShowConfusion(FishController.EaterId, FishController.EvolutionId, EffectedRadius, FishController.transform.position, FishController.FishViewEulerAngles);
            // The own-fish effect ends on its own after 0.9 s, through the own-fish removal path.
            StartCoroutine(StopSkillEffectOnMyPlayer());
        }

        IEnumerator StopSkillEffectOnMyPlayer()
        {
            yield return new WaitForSeconds(.9f);
            RemoveSkillEffectActivatedByMyfish();
        }

        protected override void RemoveSkillEffectActivatedByMyfish()
        {
            base.RemoveSkillEffectActivatedByMyfish();
            StatusReverseControlsEffect(false);
            _skillObject.SetActive(false);
            // important : The skill effect is one instance (not prefab). So we must reset the scale to 1, cuz next time it might has different scale
            _skillObject.transform.localScale = Vector3.one;
        }

        protected override void RemoveSkillEffectActivatedByOtherFish()
        {
            base.RemoveSkillEffectActivatedByOtherFish();
            StatusReverseControlsEffect(false);
        }
        
        /// <summary>
        /// Disabling before the marker exists does nothing.
        /// </summary>
        private void StatusReverseControlsEffect(bool _enabled)
        {
            if (_enabled && _confusedFish == null)
            {
                SpawnConfusedFishEffect();
            }

            if (_confusedFish != null)
            {
                _confusedFish.SetActive(_enabled);
            }
        }
        
        private void SpawnConfusedFishEffect()
        {
            _confusedFish = Object.Instantiate(ServiceSkills.Instance.GetSkillPrefabObject(SkillUtil.CONFUSED_FISH));
            // Passing false keeps the prefab's local transform under the new parent.
            _confusedFish.transform.SetParent(FishController.fishView.transform.parent, false);
            // to show it on top of other fishes
            _confusedFish.transform.SetAsLastSibling();
        }
    }
}
