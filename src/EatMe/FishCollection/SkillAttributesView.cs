/*
 * Shows one skill attribute or skill stat as an icon, a title and a formatted value. The icon
 * comes from ResourcesService and the text from BenifitUtil. The attribute overload always
 * activates the row. The stat overload hides it for SkillStatType.NONE but still fills its fields.
 */
using EatMe.Util;
using Calleza.Enums;
using BranoVex.Util;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.FishCollection
{
    public class SkillAttributesView : MonoBehaviour
    {
        public Image SkillIcon;
        public Text SkillTitle;
        public TextMeshProUGUI SkillValue;

        public void SetAttributes(SkillAttributesType type, float value)
        {
            gameObject.SetActive(true);
            UpdateAttributes(GetIcon(type), BenifitUtil.GetBenifitTitle(type), BenifitUtil.GetBenifitValue(type, value));
        }

        public void SetAttributes(SkillStatType type, float value)
        {
            // NONE hides the row, yet the icon and text are still updated below.
            gameObject.SetActive(type != SkillStatType.NONE);
            UpdateAttributes(GetIcon(type), BenifitUtil.GetBenifitTitle(type), BenifitUtil.GetBenifitValue(type, value));
        }

        protected void UpdateAttributes(Sprite sprite, string title, string value)
        {
            SkillIcon.sprite = sprite;
            SkillTitle.text = title;
            SkillValue.text = value;
        }

        protected Sprite GetIcon(SkillAttributesType type)
        {
            return Singleton<ResourcesService>.Instance.GetSkillAttributeIcon(type);
        }

        protected Sprite GetIcon(SkillStatType type)
        {
            return Singleton<ResourcesService>.Instance.GetSkillAttributeIcon(type);
        }
    }
}
