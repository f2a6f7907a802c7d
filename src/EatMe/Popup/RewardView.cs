//////////////////////////////////////////////////
/// RewardView
//////////////////////////////////////////////////


using UnityEngine;
using UnityEngine.UI;

using BranoVex.Util;

using TMPro;

using Calleza.Enums;

using EatMe.FishBowl;
using EatMe.GameData;
using EatMe.Util;

using P = EatMe.Popup;
using Character = EatMe.Character;

namespace EatMe.Popup
{
    /// <summary>
    /// Displays one reward entry, switching between a currency view and an item or fish view based
    /// on the reward data.
    /// </summary>
    public class RewardView : BasicView
    {
        #region References
        public CanvasGroup currencyView;
        public Image currencyIcon;
        public TextMeshProUGUI currencyAmountText;

        public CanvasGroup fishItemView;
        public Image itemRarity;

        public CanvasGroup fishView;
        public FishIcon fishIcon;
        public CanvasGroup fishProgressBarView;
        public Image fishProgressBarFill;
        public TextMeshProUGUI fishProgressBarText;
        public CanvasGroup fishNewTagView;
        public Text fishNewText;
        public Image fishRarityUpImage;

        public CanvasGroup itemView;
        public TextMeshProUGUI itemAmount;
        public Image itemIcon;
        public Image ticketImage;
        #endregion

        /// <summary>
        /// Indexed by the reward type value and by fish rarity respectively, so the array order
        /// must follow those enums.
        /// </summary>
        public Sprite[] CurrencyIcons;
        public Sprite[] RankBackgrounds;

        public Sprite activeStarSprite;
        public Sprite deactiveStarSprite;
        public Image rankBackground;
        public Image[] starImages;

        public CanvasGroup rankPointView;
        public TextMeshProUGUI rankPointText;

        #region constant
        private const string CURRENCY_AMOUNT_FORMAT = "+{0}";
        private const string ITEM_AMOUNT_FORMAT = "x{0}";
        private const string PROGRESS_BAR_FORMAT = "{0}/{1}";
        private const string MAX = "MAX";
        #endregion

        /// <summary>
        /// Exactly one of the two groups is shown for any reward, because the flags are
        /// complementary.
        /// </summary>
        public void UpdateItem(FishBowlRewardData data)
        {
            SetCanvasGroupActive(currencyView, data.IsCurrency);
            SetCanvasGroupActive(fishItemView, !data.IsCurrency);

            if(data.IsCurrency)
            {
                UpdateCurrencyReward(data);
            }
            else
            {
                UpdateItemInfo(data);
            }
        }

        /// <summary>
        /// Toggles the whole GameObject rather than any canvas group.
        /// </summary>
        public override void SetActive(bool flag) 
		{ 
			gameObject.SetActive(flag); 
        }

        public void UnloadFishIcon()
        {
            fishIcon.UnloadFishIcon();
        }

        #region protected methods
        protected void UpdateCurrencyReward(FishBowlRewardData data)
        {
            currencyAmountText.text = string.Format(CURRENCY_AMOUNT_FORMAT, data.Count);
            // The reward type's numeric value selects the icon.
            currencyIcon.sprite = CurrencyIcons[(int)(data.Type)];
        }

        /// <summary>
        /// Items, tickets and event items share one layout, and fish use another. The visibility of
        /// both layouts is set after the branch, so a reward matching neither hides both.
        /// </summary>
        protected void UpdateItemInfo(FishBowlRewardData data)
        {
            if(data.IsItem || data.IsTicket || data.IsEventItem)
            {
                ticketImage.enabled = data.IsTicket;
                itemIcon.enabled = data.IsItem || data.IsEventItem;
                // Event items take their icon from the RESERVED_1 product type rather than ITEM.
                itemIcon.sprite = GetItemIconSprite(data.ItemId, data.IsEventItem);
                itemAmount.text = string.Format(ITEM_AMOUNT_FORMAT, data.Count);

                var itemInfo = Singleton<PlayerGameDataService>.Instance.GetItemInfo((short)data.TemplateId);

                rankPointText.text = (itemInfo != null) ? itemInfo.RankPoints.ToString() : string.Empty;
                // Rank points are shown only for a known item with a positive value.
                SetCanvasGroupActive(rankPointView, itemInfo != null && itemInfo.RankPoints > 0);
            }
            else if(data.IsFish)
            {
                // The evolution shown is the one reached by the total rank points after this
                // reward.
                fishIcon.SetFish(
                    (Character.FishType)data.ExtraValue, 
                    data.fishSet.GetEvolutionIdByRankPoint(data.AfterRewardCount), 
                    data.fishSet.ActiveSkinId);

                UpdateFishRankPointProgressBar(data);

                SetCanvasGroupActive(fishNewTagView, data.IsNewFish);
                SetCanvasGroupActive(fishProgressBarView, data.IsFeedingFish);

                // The rarity-up marker is suppressed for new fish.
                fishRarityUpImage.enabled = !data.IsNewFish && data.IsFishRarityUp;
            }

            SetCanvasGroupActive(itemView, data.IsItem || data.IsTicket || data.IsEventItem);
            SetCanvasGroupActive(fishView, data.IsFish);

            itemRarity.sprite = Singleton<ResourcesService>.Instance.GetItemBGSprite(data.rarity);
        }

        protected Sprite GetItemIconSprite(int itemId, bool isEventItem)
        {
            return Singleton<ResourcesService>.Instance.GetShopItemIcon(
                isEventItem ? ProductType.RESERVED_1 : ProductType.ITEM, 
                itemId);
        }

        /// <summary>
        /// The stars and progress bar reflect the totals after the reward. With 5 star images, a
        /// max of 3 for this evolution and 2 stars owned, images 0 and 1 are active, image 2 is
        /// inactive, and images 3 and 4 are hidden.
        /// </summary>
        protected void UpdateFishRankPointProgressBar(FishBowlRewardData data)
        {
            rankBackground.sprite = RankBackgrounds[(int)(data.fishSet.Rarity)];

            var evoId = data.fishSet.GetEvolutionIdByRankPoint(data.AfterRewardCount);
            var activeStarCount = data.fishSet.GetStarOwned(data.fishSet.GetRankLevelByRankPoint(data.AfterRewardCount), evoId);

            for(int i = 0; i < starImages.Length; i++)
            {
                starImages[i].sprite = i < activeStarCount ? activeStarSprite : deactiveStarSprite;
                starImages[i].gameObject.SetActive(i < data.fishSet.GetMaxStarOfEvo(evoId));
            }

            var rankCost = data.fishSet.GetRankPointCostInRankByTotalRankPoint(data.AfterRewardCount);
            // A cost of 0 means there is no further rank to fill, so the text shows the localized
            // MAX label instead of "points/cost".
            if(rankCost != 0)
            {
                fishProgressBarText.text = string.Format(PROGRESS_BAR_FORMAT,
                    data.fishSet.GetRankPointInRankByTotalRankPoint(data.AfterRewardCount),
                    rankCost);
            }
            else
            {
                fishProgressBarText.text = GetLocalization(MAX);
            }
            fishProgressBarFill.fillAmount = data.fishSet.GetRankPointRatio(data.AfterRewardCount);
        }
        #endregion
    }
}
