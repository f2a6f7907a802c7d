/*
 * Shows a clan's level section: the current and next level numbers, a list of localized benefit
 * lines, a progress percentage with a matching fill bar, and a loading overlay. Callers pass a
 * ClanLevelInfo to UpdateLevelInfo, which refreshes all of these in one pass. The two fixed
 * captions are set once in Awake. The donate grid transform is exposed so callers can parent
 * donation items under it.
 */
using EatMe.Util;
using Calleza.Enums;
using BranoVex.Util;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    public class ClanUpgradeLevelView : BasicView
    {
        public Text NextLevelText;
        public Text LevelupText;

        public TMPro.TextMeshProUGUI NextLevelAmountText;
        public TMPro.TextMeshProUGUI CurrentLevelAmmountText;

        public Text benifitText;

        public TMPro.TextMeshProUGUI levelProgressText;
        public Image levelProgressFillAmount;

        public Transform donateItemGrid;

        public CanvasGroup loadingView;

        private const string BENEFIT_FORMAT = "+ {0}";
        private const string BENEFIT_KEY_FORMAT = "BenefitType_{0}";
        private const string PROGRESS_TEXT_FORMAT = "{0:0}%";
        private const string MAX = "MAX";

        private void Awake()
        {
            LevelupText.text = GetLocalization("Clan_Progress_LevelUp");
            NextLevelText.text = GetLocalization("Clan_Progress_NextLevel");
        }

        public Transform GetDonateItemPanel()
        {
            return donateItemGrid;
        }

        public void UpdateClanLevel(sbyte clanLevel)
        {
            CurrentLevelAmmountText.text = clanLevel.ToString();
        }

        public void UpdateLevelInfo(ClanLevelInfo info)
        {
            UpdateClanLevel(info.clanLevel);

            // A nextClanLevel of zero or below means there is no next level, so the label reads
            // "MAX" instead of a number.
            NextLevelAmountText.text = info.nextClanLevel > 0 ? info.nextClanLevel.ToString() : MAX;

            // i counts the benefits appended so far, so a line break goes between entries but
            // never before the first. Two benefits give "+ A" and "+ B" on separate lines, and an
            // empty array leaves the text empty.
            int i = 0;
            StringBuilder sb = new StringBuilder();
            Array.ForEach(info.benefits, benefitType =>
            {
                if (i > 0) sb.AppendLine();
                // Each benefit's string form fills BENEFIT_KEY_FORMAT to build a localization key,
                // and the localized text is prefixed with "+ ".
                sb.Append(string.Format(BENEFIT_FORMAT, GetLocalization(string.Format(BENEFIT_KEY_FORMAT, benefitType))));
                i++;
            }
            );
            benifitText.text = sb.ToString();

            // Progress is treated as a fraction. It is multiplied by 100 and floored, so 0.756
            // shows "75%", while the fill bar gets the unfloored 0.756.
            levelProgressText.text = string.Format(PROGRESS_TEXT_FORMAT, Mathf.FloorToInt(info.NextLevelProgress * 100));
            levelProgressFillAmount.fillAmount = info.NextLevelProgress;
        }

        public void ShowLoadingView(bool flag)
        {
            SetCanvasGroupActive(loadingView, flag);
        }
    }
}
