/*
 * Shows the full details of the running collection event. SetData fills the name, timer, score,
 * overall progress, the reward pointer and reward grids, and the event item's shop icon. The
 * controller's live updates reuse UpdateTimer, UpdateScore and UpdateFillAmount. The close button
 * only raises OnRequestCosePopupEvent, and the controller does the hiding.
 */
using System;
using Calleza.Packets;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using UnityEngine.UI;
using TMPro;
using EatMe.Util;

namespace EatMe.Collection.Event 
{
    public class CollectionEventInfoPopupView : BasicView
    {
        public event Action OnRequestCosePopupEvent;
        public Button closeBtn;
        public Text eventNameText;
        public Text eventDescText;
        public Text timeLeftText;
        public TextMeshProUGUI totalScoreText;
        public Image fillAmount;
        public Image eventItemIcon;
        public RectTransform fillAmountPointer;
        public RewardPointersGrid pointerGrid;
        public CollectionEventRewardGirdView rewardGrid;
        
        private const string COLLECTION_EVENT_DESC_KEY = "COLLECTION_EVENT_DESC";
        private const string COLLECTION_EVENT_ENDED_KEY = "COLLECTION_EVENT_ENDED";
        private const string TIME_ENDED_KEY = "ENDED";
        /// <summary>
        /// anchoredPosition returns a Vector2 copy, so its x can't be set in place; this field
        /// holds the copy to edit and write back.
        /// </summary>
        private Vector2 fillAmountPointerAnchoredPosition;

        private void Awake()
        {
            closeBtn.onClick.AddListener(OnCloseClicked);
        }

        private void OnCloseClicked()
        {
            if (OnRequestCosePopupEvent != null)
            {
                OnRequestCosePopupEvent();
            }
        }

        public void UpdateScore(int score)
        {
            totalScoreText.text = score.ToString();
        }

        public void UpdateFillAmount(float ratio)
        {
            fillAmount.fillAmount = ratio;
            
            fillAmountPointerAnchoredPosition = fillAmountPointer.anchoredPosition;
            // The x offset comes from the pointer grid's mapping of the same ratio, so the pointer
            // lines up with the reward markers; y is kept.
            fillAmountPointerAnchoredPosition.x = pointerGrid.GetAnchoredPositionByRatio(ratio);
            fillAmountPointer.anchoredPosition = fillAmountPointerAnchoredPosition;
        }

        public void SetData(SM_EVENT_INFO packet)
        {
            eventNameText.text = packet.title;
            UpdateTimer(packet.TimeLeftInSec);
            UpdateScore(packet.score);
            // The first fill uses ProgressInTotalAvg, while later score updates from the
            // controller pass ProgressInTotal.
            UpdateFillAmount(packet.ProgressInTotalAvg);
            pointerGrid.UpdateGrid(packet);
            rewardGrid.UpdateGrid(packet);
            eventItemIcon.sprite = ResourcesService.Instance.GetShopItemIcon(Calleza.Enums.ProductType.RESERVED_1, packet.CollectionEventItemId);
        }

        public void UpdateTimer(float timeLeftInSec)
        {
            timeLeftText.text = timeLeftInSec > 0f ? TimeUtil.GetDayHMSTimeString(timeLeftInSec) : GetLocalization(TIME_ENDED_KEY);
            // Once time reaches zero, the description switches to the event-ended text together
            // with the timer.
            eventDescText.text = GetLocalization(timeLeftInSec > 0f ? COLLECTION_EVENT_DESC_KEY : COLLECTION_EVENT_ENDED_KEY);
        }

        public override void SetActive(bool flag)
        {
            base.SetActive(flag);
        }

        public void ClosePopup()
        {
            // Deactivating every reward slot also unloads their fish icons.
            rewardGrid.ClosePopup();
        }
    }
}
