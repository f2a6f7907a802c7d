/*
 * Compact event banner. SetData fills the title, timer, next-reward icon and progress fill from
 * the event info packet. Clicking its button only raises OnRequestCollectionInfoPopup, so a
 * listener can open the full info popup.
 */
using System;
using Calleza.Packets;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Collection.Event
{
    public class CollectionEventDialogView : CollectionEventBaseView
    {
        public event Action OnRequestCollectionInfoPopup;

        public Text titleText;
        public Text timeLeftText;
        public Image fillAmount;
        public GameObject progressBar;
        public Button dialogBtn;

        private const string TIME_ENDED_KEY = "ENDED";

        private void Awake()
        {
            dialogBtn.onClick.AddListener(OnDialogClicked);
        }

        private void OnDialogClicked()
        {
            if (OnRequestCollectionInfoPopup != null)
            {
                OnRequestCollectionInfoPopup();
            }
        }

        public void SetData(SM_EVENT_INFO packet)
        {
            titleText.text = packet.title;
            UpdateTimer(packet.TimeLeftInSec);
            UpdateRewardIcon(packet.NextReward);
            fillAmount.fillAmount = packet.ProgressToNextReward;
        }

        public void UpdateTimer(float timeLeftInSec)
        {
            // At zero or below, the countdown is replaced by the localized ENDED text, and the
            // progress bar is hidden with it.
            timeLeftText.text = timeLeftInSec > 0f ? TimeUtil.GetDayHMSTimeString(timeLeftInSec) : GetLocalization(TIME_ENDED_KEY);
            progressBar.SetActive(timeLeftInSec > 0f);
        }

        public void UnloadFishIcon()
        {
            fishIcon.UnloadFishIcon();
        }
    }
}
