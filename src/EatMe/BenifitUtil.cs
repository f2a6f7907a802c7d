/*
 * Extension methods that turn skill stat and attribute types into display strings for values and
 * titles. Each method switches on the enum. Titles come from localization keys, and values are
 * formatted as percentages, seconds or plain numbers. Unlisted enum values fall back to the
 * number's or the enum's own ToString.
 */
using SmartLocalization;

using Calleza.Enums;

using BranoVex.Network.Packets;

namespace EatMe
{
    public static class BenifitUtil
    {
        /// <summary>
        /// DMG and SIZE treat the value as a fraction, so 0.25 becomes "25%". The two time stats
        /// append the fixed suffix " Sec", and DISTANCE, EFFECT_RANGE and SPEED print the value
        /// unchanged.
        /// </summary>
        public static string GetBenifitValue(this SkillStatType type, float value)
        {
            switch(type)
            {
                case SkillStatType.DMG:
                    return string.Format("{0}%",(value*100));
                case SkillStatType.DISTANCE:
                    return string.Format("{0}", (value));
                case SkillStatType.EFFECT_RANGE:
                    return string.Format("{0}", (value));
                case SkillStatType.EFFECT_TIME:
                    return string.Format("{0} Sec", (value));
                case SkillStatType.SPEED:
                    return string.Format("{0}", (value));
                case SkillStatType.SIZE:
                    return string.Format("{0}%", (value*100));
                case SkillStatType.CHARGING_TIME:
                    return string.Format("{0} Sec", (value));
                default:
                    return value.ToString();
            }
        }
        /// <summary>
        /// Maps each stat to a localization key. SPEED is labelled with the multiplier key.
        /// </summary>
        public static string GetBenifitTitle(this SkillStatType type)
        {
            switch(type)
            {
                case SkillStatType.DMG:
                    return LanguageManager.Instance.GetTextValue("FishStats_Damage");
                case SkillStatType.DISTANCE:
                    return LanguageManager.Instance.GetTextValue("FishStats_Distance");
                case SkillStatType.EFFECT_RANGE:
                    return LanguageManager.Instance.GetTextValue("FishStats_Range");
                case SkillStatType.EFFECT_TIME:
                    return LanguageManager.Instance.GetTextValue("FishStats_Lasts");
                case SkillStatType.SPEED:
                    return LanguageManager.Instance.GetTextValue("FishStats_Multiplier");
                case SkillStatType.SIZE:
                    return LanguageManager.Instance.GetTextValue("FishStats_Size");
                case SkillStatType.CHARGING_TIME:
                    return LanguageManager.Instance.GetTextValue("FishStats_Charging");
                default:
                    return type.ToString();
            }
        }

        /// <summary>
        /// Both cases truncate toward zero by casting to int, so a cooldown of 4.7 shows "4 Sec".
        /// FOODCOST is not scaled by 100, so 15.9 shows "15%".
        /// </summary>
        public static string GetBenifitValue(this SkillAttributesType type, float value)
        {
            switch (type)
            {
                case SkillAttributesType.COOLDOWN:
                    return string.Format("{0} Sec", (int)(value));
                case SkillAttributesType.FOODCOST:
                    return string.Format("{0}%", (int)(value));
                default:
                    return value.ToString();
            }
        }
        /// <summary>
        /// Unknown attribute types show the enum name itself.
        /// </summary>
        public static string GetBenifitTitle(this SkillAttributesType type)
        {
            switch (type)
            {
                case SkillAttributesType.COOLDOWN:
                    return LanguageManager.Instance.GetTextValue("FishStats_Cooldown");
                case SkillAttributesType.FOODCOST:
                    return LanguageManager.Instance.GetTextValue("FishStats_Cost");
                default:
                    return type.ToString();
            }
        }
    }
	
}
