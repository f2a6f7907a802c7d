/*
 * Fills one benefit row, either with a bonus's name and value or with a localized max-level line
 * that shows how many levels the next rank adds.
 */
using EatMe.Util;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using TMPro;

namespace EatMe.FishCollection
{
    public class BenifitItemView : BasicView
    {
        public Text benifitText;
        public TextMeshProUGUI benifitValue;

        public void UpdateItem(FishBonusInfo item)
        {
            benifitText.text = item.BenefitName;
            benifitValue.text = item.BonusValue;
        }

        public void SetMaxLevel(float maxLevelAdded)
        {
            benifitText.text = GetLocalization("BENIFIT_MAX_LEVEL");
            // Puts a plus sign before the number, so 10 is shown as "+10".
            benifitValue.text = string.Format("+{0}", maxLevelAdded.ToString()); 
        }
    }
}
