/*
 * Shows one daily reward slot from a fish bowl template. Currency rewards get a gold or shell
 * image with a +amount label. Chest and item rewards get a fish bowl image chosen by rarity and
 * region. Any other product type leaves all three visuals hidden. RewardAmount is optional and
 * skipped when unassigned.
 */
using UnityEngine;
using Calleza.Packets;
using Calleza.Enums;
using System.Linq;
using EatMe.FishBowl;

namespace EatMe.Util {
    public class RewardImageView : MonoBehaviour {

        public GameObject GoldReward;
        public GameObject ShellReward;
        public FishBowlImageView FishBowl;
        public TMPro.TextMeshProUGUI RewardAmount;

        private Calleza.Enums.ProductType rewardType;
        private const string REWARD_AMOUNT_FORMAT = "+{0}";

        public void SetRewardData(FishBowlTemplate template) {
            rewardType = template.GetRewardImageType(false);
            // CHIPS and PREMIUM_CURRENCY count as currency, CHEST and ITEM as fish bowls.
            var showCurrency = rewardType == Calleza.Enums.ProductType.CHIPS || rewardType == Calleza.Enums.ProductType.PREMIUM_CURRENCY;
            var showFishBowl = rewardType == Calleza.Enums.ProductType.CHEST || rewardType == Calleza.Enums.ProductType.ITEM;
          
            // A gold (CHIPS) reward shows the gold image beside its amount label.
            GoldReward.SetActive(rewardType == Calleza.Enums.ProductType.CHIPS);
            ShellReward.SetActive(rewardType == Calleza.Enums.ProductType.PREMIUM_CURRENCY);
            FishBowl.gameObject.SetActive(showFishBowl);

            if (RewardAmount != null) {
                RewardAmount.gameObject.SetActive(showCurrency);
            }

            if (showCurrency) {
                // The amount is the max of the first gold or premium currency entry; e.g. 150
                // shows as +150.
                var currency = template.rewards.FirstOrDefault(x => x.type == Calleza.Enums.FishBowlRewardType.GOLD || x.type == Calleza.Enums.FishBowlRewardType.PREMIUM_CURRENCY);
                SetRewardAmount(currency.max);
            }
            if (showFishBowl) {
                // The region comes from looking up the template id in the game data.
                FishBowl.UpdateImage(template.rarity, EatMe.Scripts.GameData.GameDataContainer.FindRegionIdOfFishBowl(template.templateId));

                if (rewardType == Calleza.Enums.ProductType.ITEM) {
                    Debug.LogFormat("==== This is {0} of ITEM reward ====", template.rewards[0].type);
                }
            }
        }

        private void SetRewardAmount(short amt) {
            if (RewardAmount != null) {
                RewardAmount.text = string.Format(REWARD_AMOUNT_FORMAT, amt);
            }
        }
    }
}
