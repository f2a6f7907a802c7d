/*
 * Shows one reward slot in the event reward grid. Text and icon come from the base view's helpers,
 * the star badge is visible only when fishStars is positive, and a background highlight marks the
 * current reward.
 */
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EatMe.Collection.Event
{
    public class CollectEventRewardView : CollectionEventBaseView
    {
        public Image currentRewardBG;
        public Text rewardText;
        public CanvasGroup starView;
        public TextMeshProUGUI starText;

        public void UpdateData(EventRewardInfo packet)
        {
            rewardText.text = GetRewardText(packet);
            this.UpdateRewardIcon(packet);
            this.SetCanvasGroupActive(starView, packet.fishStars > 0);
            starText.text = packet.fishStars.ToString();
        }

        public void SetCurrentReward(bool enable)
        {
            currentRewardBG.enabled = enable;
        }

        public override void SetActive(bool flag)
        {
            base.SetActive(flag);
            // When a slot is deactivated, its loaded fish icon is released so hidden grid items
            // don't keep it.
            if (!flag)
            {
                this.fishIcon.UnloadFishIcon();
            }
        }
    }
}
