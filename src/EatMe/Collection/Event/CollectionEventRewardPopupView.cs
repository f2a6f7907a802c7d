/*
 * End-of-event reward dialog. The static description and button labels are localized once in
 * Awake. SetData fills the title and the reward's text and icon through the base helpers. Pressing
 * collect only raises OnRequestCollectReward, and the controller does the hiding.
 */
using System;
using Calleza.Packets;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Collection.Event
{
    public class CollectionEventRewardPopupView : CollectionEventBaseView
    {
        public event Action OnRequestCollectReward;

        public Text titleText;
        public Text descText;
        public Text rewardText;
        public Text collectText;

        public Button collectBtn;

        private void Awake()
        {
            descText.text = GetLocalization("COLLECTION_EVENT_REWAED_DESC");
            collectText.text = GetLocalization("collect");
            collectBtn.onClick.AddListener(OnCollectClicked);
        }

        private void OnCollectClicked()
        {
            if (OnRequestCollectReward != null) 
            {
                OnRequestCollectReward();
            }
        }

        public void SetData(SM_EVENT_END packet)
        {
            titleText.text = packet.title;
            rewardText.text = GetRewardText(packet.reward);
            this.UpdateRewardIcon(packet.reward);
        }

        public void ClosePopup()
        {
            // Releases the fish icon that UpdateRewardIcon may have loaded.
            fishIcon.UnloadFishIcon();
        }
    }
}
