/*
 * Fills one buff row from a ClanBuffsInfo: icon, localized name, description and status. It
 * colours the status by its enum value and shows either the remaining time or a whole-number
 * percentage, with the progress bar filled to match.
 */
using System;
using EatMe.Util;
using Calleza.Enums;
using BranoVex.Util;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    public class ClanMainTabBuffsItemView : BasicView
    {
        public Image icon;
        public Text buffName;
        public Text buffDesc;
        public Text buffStatus;
        public Image progressFillAmount;
        public TextMeshProUGUI activeTimeText;
        public Color[] statusColors;

        /// <summary>
        /// Formats with no decimals; the value is floored to an int before formatting.
        /// </summary>
        private const string PERSENTAGE_FORMAT = "{0:0}%";
        
        public ClanMainTabBuffsItemView() {}

        public void UpdateBuffs(ClanBuffsInfo info) {
            this.icon.sprite = info.Icon;
            this.buffName.text = GetLocalization(info.BuffsNameKey);
            this.buffDesc.text = GetLocalization(info.BuffsDescKey);
            this.buffStatus.text = GetLocalization(info.BuffsStatusKey);
            // statusColors is indexed by the status enum value, so it needs an entry for every
            // status.
            this.buffStatus.color = statusColors[(int)info.status];
            // Active buffs show remaining time; otherwise progress is shown as a floored
            // percentage, e.g. Progress 0.457 → 45 → "45%".
            this.activeTimeText.text = (info.status == ClanBuffStatus.ACTIVATED)? info.TimeRemainText : string.Format(PERSENTAGE_FORMAT, Mathf.FloorToInt(info.Progress * 100));
            this.progressFillAmount.fillAmount = info.Progress;
        }
    }
}
