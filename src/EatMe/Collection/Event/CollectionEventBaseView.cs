/*
 * Holds the reward-rendering helpers shared by the collection event views. UpdateRewardIcon runs
 * three separate updates, and each one shows its widget only for its own category: fish bowl,
 * fish, or shop item and currency. These categories are disjoint, so at most one icon is visible,
 * and none for other types. GetRewardText builds localized text by reward type, joining two parts
 * on separate lines through REWARD_TEXT_FORMAT. The mapping helpers turn EventRewardType into
 * product, rarity and currency enums and fall back to a default for unmatched types.
 */
using EatMe.Character;
using EatMe.FishBowl;
using EatMe.Util;
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Collection.Event 
{
    public abstract class CollectionEventBaseView : BasicView
    {
        public Image spriteIcon;
        public FishIcon fishIcon;
        public FishBowlImageView fishBowlIcon;

        private const string REWARD_TEXT_FORMAT = "{0}\n{1}";
        private const string CURRENCY_KEY_FORMAT = "{0}";

        internal void UpdateRewardIcon(EventRewardInfo packet)
        {
            this.UpdateFishBowlIcon(packet);
            this.UpdateFishIcon(packet);
            this.UpdateItemIcon(packet);
        }

        internal void UpdateFishBowlIcon(EventRewardInfo packet)
        {
            fishBowlIcon.gameObject.SetActive(packet.rewardType == EventRewardType.FISHBOWL);
            if (packet.rewardType == EventRewardType.FISHBOWL)
            {
                // Only the bowl template's rarity drives the image.
                fishBowlIcon.UpdateImage(packet.fishBowlTemplate.rarity, -1);
            }
        }

        internal void UpdateFishIcon(EventRewardInfo packet)
        {
            fishIcon.gameObject.SetActive(IsFishReward(packet.rewardType));
            if (IsFishReward(packet.rewardType))
            {
                // The star level is whole stars divided by 5, with negative counts clamped to 0,
                // so 12 stars gives level 2; a negative skin id is likewise clamped to 0.
                fishIcon.SetFish((FishType)packet.rewardTypeId, (sbyte)(Mathf.Max(0, packet.fishStars) / 5), Mathf.Max(0, packet.fishSkinId)); 
            }
            else
            {
                // Views are reused across rewards, so a fish icon loaded for an earlier reward is
                // unloaded when this reward isn't a fish.
                fishIcon.UnloadFishIcon();
            }
        }

        internal void UpdateItemIcon(EventRewardInfo packet)
        {
            spriteIcon.enabled = IsItemIcon(packet.rewardType);
            if (IsItemIcon(packet.rewardType))
            {
                // Called only after IsItemIcon passes, so the product mapping sees only ITEM, GOLD
                // or PREMIUM_CURRENCY; a negative id is clamped to 0.
                spriteIcon.sprite = ResourcesService.Instance.GetShopItemIcon(this.RewardTypeToProductType(packet.rewardType), Mathf.Max(0, packet.rewardTypeId));
            }
        }

        internal ProductType RewardTypeToProductType(EventRewardType type)
        {
            switch(type)
            {
                case EventRewardType.ITEM:
                    return ProductType.ITEM;
                case EventRewardType.GOLD:
                    return ProductType.CHIPS;
                case EventRewardType.PREMIUM_CURRENCY:
                    return ProductType.PREMIUM_CURRENCY;
                // Reached only for types IsItemIcon rejects, which UpdateItemIcon never passes in.
                default:
                    return ProductType.CHIPS;
            }
        }
        
        internal bool IsItemIcon(EventRewardType type)
        {
            switch(type)
            {
                case EventRewardType.ITEM:
                case EventRewardType.GOLD:
                case EventRewardType.PREMIUM_CURRENCY:
                    return true;
                default:
                    return false;
            }
        }

        internal bool IsFishReward(EventRewardType type)
        {
            switch(type)
            {
                case EventRewardType.COMMON_FISH:
                case EventRewardType.UNCOMMON_FISH:
                case EventRewardType.RARE_FISH:
                case EventRewardType.EPIC_FISH:
                case EventRewardType.LEGENDARY_FISH:
                    return true;
                default:
                    return false;
            }
        }

        internal string GetRewardText(EventRewardInfo packet)
        {
            switch(packet.rewardType)
            {
                case EventRewardType.COMMON_FISH:
                case EventRewardType.UNCOMMON_FISH:
                case EventRewardType.RARE_FISH:
                case EventRewardType.EPIC_FISH:
                case EventRewardType.LEGENDARY_FISH:
                    return this.GetFishRewardText(packet);
                case EventRewardType.FISHBOWL:
                    return this.GetFishBowlRewardText(packet);
                case EventRewardType.ITEM:
                    return this.GetItemRewardText(packet);
                case EventRewardType.GOLD:
                case EventRewardType.PREMIUM_CURRENCY:
                    return this.GetCurrencyRewardText(packet);
                // Unmatched reward types show no text.
                default:
                    return string.Empty;
            }
        }

        internal string GetFishRewardText(EventRewardInfo packet)
        {
            // The key uses the FishType enum name; an id that isn't a defined FishType formats as
            // its number.
            string fishName = string.Format("FishSetName_{0}", (FishType)packet.rewardTypeId);

            // A skinned fish shows the fish name over the skin name; otherwise it shows the rarity
            // over the fish name.
            if (packet.fishSkinId > 0)
            {
                string fishSkinName = string.Format("FishSkinName_{0}_{1}", packet.rewardTypeId, packet.fishSkinId);
                return string.Format(REWARD_TEXT_FORMAT, GetLocalization(fishName), GetLocalization(fishSkinName));
            }
            else
            {
                string rarityName = string.Format("FishCardRarity_{0}", this.RewardTypeToRarity(packet.rewardType));
                return string.Format(REWARD_TEXT_FORMAT, GetLocalization(rarityName), GetLocalization(fishName));
            }
        }

        internal Rarity RewardTypeToRarity(EventRewardType type)
        {
            switch (type)
            {
                case EventRewardType.COMMON_FISH:
                    return Rarity.COMMON;
                case EventRewardType.UNCOMMON_FISH:
                    return Rarity.UNCOMMON;
                case EventRewardType.RARE_FISH:
                    return Rarity.RARE;
                case EventRewardType.EPIC_FISH:
                    return Rarity.EPIC;
                case EventRewardType.LEGENDARY_FISH:
                    return Rarity.LEGENDARY;
                // Reached only for non-fish types, and GetFishRewardText is called only for fish
                // types.
                default:
                    return Rarity.COMMON;
            }
        }

        internal string GetFishBowlRewardText(EventRewardInfo packet)
        {
            string rarity = string.Format("FishBowlRarity_{0}", packet.fishBowlTemplate.rarity);
            return GetLocalization(rarity);
        }

        internal string GetItemRewardText(EventRewardInfo packet)
        {
            string itemName = string.Format("ItemName_{0}", packet.rewardTypeId);
            // Gives the count on the first line and the localized item name on the second, for
            // example "3" above the item's name.
            return string.Format(REWARD_TEXT_FORMAT, packet.rewardCnt, GetLocalization(itemName));
        }

        internal string GetCurrencyRewardText(EventRewardInfo packet)
        {
            // The "{0}" format makes the currency enum's name itself the localization key, so GOLD
            // maps to CurrencyType.COIN and looks up "COIN".
            string currencyKey = string.Format(CURRENCY_KEY_FORMAT, this.RewardTypeToCurrencyType(packet.rewardType));
            return string.Format(REWARD_TEXT_FORMAT, packet.rewardCnt, GetLocalization(currencyKey));
        }

        internal CurrencyType RewardTypeToCurrencyType(EventRewardType type)
        {
            switch(type)
            {
                case EventRewardType.PREMIUM_CURRENCY:
                    return CurrencyType.DIAMOND;
                case EventRewardType.GOLD:
                    return CurrencyType.COIN;
                // Only GOLD and PREMIUM_CURRENCY reach this through GetCurrencyRewardText, so this
                // default isn't hit from there.
                default:
                    return CurrencyType.REAL_MONEY;
            }
        }
    }
}
