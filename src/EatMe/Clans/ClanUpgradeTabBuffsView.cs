/*
 * Presents the buffs tab. The scroll view's selection, tween and inertia events and the donate
 * button are re-raised as C# events for the controller. UpdateBuffsInfo draws one buff's name,
 * description, price, progress and status panels. The circular layout and an item-select call are
 * exposed so the controller can parent buff items and drive the selection. The loading, locked and
 * progress panels are CanvasGroups toggled through SetCanvasGroupActive.
 */
using EatMe.Util;
using Calleza.Enums;
using BranoVex.Util;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    public class ClanUpgradeTabBuffsView : BasicView
    {
        public Text buffsName;
        public Text buffsDesc;

        public ClanBuffsScrollview buffScrollview;
        public CircleLayoutGroup buffsGrid;

        public Button donateBtn;
        public TMPro.TextMeshProUGUI donateAmountText;

        public Image progressFillAmount;
        public ClanDonateGoldProgressBarView progressBar;

        public CanvasGroup lockedView;
        public Text lockedText;

        public CanvasGroup progressView;

        public CanvasGroup loadingView;

        public event Action OnDonateClickedEvent;
        public event Action OnScrollviewTweenCompletedEvent;
        public event Action<int> OnSelectedBuffsChangedEvent;
        public event Action OnInertiaForceCompleteEvent;

        public Color32 unlockRichTextColor;

        /// <summary>
        /// "&lt;sprite=0&gt;" is TextMeshPro rich text that draws the first sprite of the assigned
        /// sprite asset after the amount.
        /// </summary>
        private const string DONATE_AMOUNT_FORMAT = "{0}<sprite=0>";
        private const string DETAILS_NAME_FORMAT = "{0} : ";

        private const string FORGE_LOCKED_KEY_FORMAT = "ClanItemUnlockRequireLevel";
        private const string UNLOCK_KEY = "Unlock";
        private const string FORGE_LOCKED_FORMAT = "<color={0}>{1}</color> {2}";

        /// <summary>
        /// Caps the donation steps drawn on the progress bar, so a step of 14 is shown as 10.
        /// </summary>
        private const int MAX_PROGRESS_ICON = 10;

        private void Awake()
        {
            donateBtn.onClick.AddListener(OnDonateClicked);
            buffScrollview.OnScrollviewTweenCompleted += OnScrollviewTweenCompleted;
            buffScrollview.OnSelectedBuffsChanged += OnSelectedBuffsChanged;
            buffScrollview.OnInertiaForceCompleteEvent += OnInertiaForceComplete;
        }

        private void OnInertiaForceComplete()
        {
            if (OnInertiaForceCompleteEvent != null)
                OnInertiaForceCompleteEvent.Invoke();
        }

        private void OnDonateClicked()
        {
            if (OnDonateClickedEvent != null)
                OnDonateClickedEvent.Invoke();
        }

        private void OnScrollviewTweenCompleted()
        {
            if (OnScrollviewTweenCompletedEvent != null)
                OnScrollviewTweenCompletedEvent.Invoke();
        }

        private void OnSelectedBuffsChanged(int idx)
        {
            if (OnSelectedBuffsChangedEvent != null)
                OnSelectedBuffsChangedEvent.Invoke(idx);
        }

        public void UpdateBuffsInfo(ClanBuffsInfo info)
        {
            buffsName.text = string.Format(DETAILS_NAME_FORMAT, GetLocalization(info.BuffsNameKey));
            buffsDesc.text = GetLocalization(info.BuffsDescKey);

            donateAmountText.text = string.Format(DONATE_AMOUNT_FORMAT, info.DonateAmount);
            // Red price text tells the player they lack the coins; white means they have enough.
            donateAmountText.color = info.HasEnoughCoinToDonate ? Color.white : Color.red;

            progressFillAmount.fillAmount = info.Progress;

            progressBar.SetDonationStep(Mathf.Min(info.donationStep, MAX_PROGRESS_ICON));

            // Donating is allowed only while IN_PROGRESS. The progress panel follows the same rule
            // and the locked panel shows only for LOCKED, so any other status hides both.
            donateBtn.interactable = info.status == ClanBuffStatus.IN_PROGRESS;

            SetCanvasGroupActive(progressView, info.status == ClanBuffStatus.IN_PROGRESS);
            SetCanvasGroupActive(lockedView, info.status == ClanBuffStatus.LOCKED);
            // The locked text is built even when its panel is hidden. It is the localized "Unlock"
            // word in the configured colour, followed by the localized requirement string
            // formatted with requiredClanLevel.
            lockedText.text = string.Format(FORGE_LOCKED_FORMAT, StringUtil.ColorToHex(unlockRichTextColor), GetLocalization(UNLOCK_KEY), string.Format(GetLocalization(FORGE_LOCKED_KEY_FORMAT), info.requiredClanLevel));
        }


        public CircleLayoutGroup GetBuffsLayoutGroup()
        {
            return buffsGrid;
        }

        public void SelectItem(int idx)
        {
            buffScrollview.SelectItem(idx);
        }

        public void ShowLoadingView(bool flag)
        {
            SetCanvasGroupActive(loadingView, flag);
        }
    }
}
