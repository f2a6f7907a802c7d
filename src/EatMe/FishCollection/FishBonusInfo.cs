/*
 * Describes one fish bonus and builds its display strings from localization keys. Names combine a
 * localized bonus name with a Roman numeral level, except SOUND_FX_UPGRADE, which uses a per-level
 * key. Descriptions switch to an unlock-level message while the bonus is locked, and the value
 * string adds a plus sign for positive modifiers.
 */
using Calleza.Enums;
using EatMe.Character;
using EatMe.GameData;
using BranoVex.Util;
using SmartLocalization;

namespace EatMe.FishCollection
{
	public class FishBonusInfo
	{
        public BonusType bonusType;
        public float bonusMod;

        public bool IsLocked;
        public int UnlockAtLevel;

        public int BonusLevel;

        private const string BONUS_NAME_KEY = "BonusName_{0}";
        private const string BONUS_DESC_KEY = "BonusDesc_{0}";
        private const string SPECIFIC_BONUS_NAME_KEY = "BonusName_{0}_{1}";
        private const string SPECIFIC_BONUS_DESC_KEY = "BonusDesc_{0}_{1}";
        private const string UNLOCK_AT_LEVEL_KEY = "BonusUnlockAtLevel";
        private const string BONUS_NAME_FORMAT = "{0} {1}";
        private const string BONUS_VALUE_FORMAT = "{1}{0}%";
        private const string PLUS_SIGN = "+";
        /// <summary>
        /// Only levels 0 to 2 have numerals. Any other level yields an empty string.
        /// </summary>
        private static readonly string[] BonusLevelsInRome = new string[] { "I", "II", "III" };
        private const string BENEFIT_NAME_FORMAT = "BenefitName_{0}";

        private string GetRomeBonusLevel()
        {
            return (BonusLevel >= 0 && BonusLevel < BonusLevelsInRome.Length) ? BonusLevelsInRome[BonusLevel] : string.Empty;
        }

        /// <summary>
        /// For example, level 1 gives the localized name followed by " II". An out-of-range level
        /// leaves a trailing space.
        /// </summary>
        public string BonusName
        {
            get
            {
                if (bonusType == BonusType.SOUND_FX_UPGRADE)
                {
                    // The enum is formatted by its name, giving a key such as
                    // "BonusName_SOUND_FX_UPGRADE_1".
                    return LanguageManager.Instance.GetTextValue(
                        string.Format(SPECIFIC_BONUS_NAME_KEY, bonusType, BonusLevel));
                }
                else
                {
                    return string.Format(BONUS_NAME_FORMAT,
                                        LanguageManager.Instance.GetTextValue(string.Format(BONUS_NAME_KEY,bonusType)),
                                        GetRomeBonusLevel());
                }
                
            }
        }

        public string BonusDesc
        {
            get
            {
                if (IsLocked)
                {
                    var lockedDesc = LanguageManager.Instance.GetTextValue(UNLOCK_AT_LEVEL_KEY);
                    // A missing localization string yields an empty description rather than a
                    // format call on an empty template.
                    return string.IsNullOrEmpty(lockedDesc) ? string.Empty : string.Format(lockedDesc, UnlockAtLevel);
                }
                else
                {
                    if (bonusType == BonusType.SOUND_FX_UPGRADE)
                    {
                        return LanguageManager.Instance.GetTextValue(
                            string.Format(SPECIFIC_BONUS_DESC_KEY, bonusType, BonusLevel));
                    }
                    else
                    {
                        var unlockedDesc = LanguageManager.Instance.GetTextValue(string.Format(BONUS_DESC_KEY, bonusType));
                        // The localized template receives bonusMod as its {0}.
                        return string.IsNullOrEmpty(unlockedDesc) ? string.Empty : string.Format(unlockedDesc, bonusMod);
                    }
                }
            }
        }

        /// <summary>
        /// The sign is the second argument, so 10 gives "+10%". A negative value such as -5 keeps
        /// its own minus sign and gives "-5%", and 0 gives "0%".
        /// </summary>
        public string BonusValue { get { return string.Format(BONUS_VALUE_FORMAT, bonusMod, (bonusMod > 0) ? PLUS_SIGN : string.Empty); } }

        public string BenefitName 
        {
            get {
                return LanguageManager.Instance.GetTextValue(string.Format(BENEFIT_NAME_FORMAT, bonusType));
            } }

    }
}
