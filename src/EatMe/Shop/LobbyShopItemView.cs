/*
 * Renders one lobby shop entry. SetItem stores the item, then fills in its title, icon, amount and
 * price, and an optional bonus tag; the helpers read Item, so it must be assigned first. The icon
 * path picks one visual by product type: a fish icon for skins and fish, a fish-bowl image for
 * chests, or a sprite for everything else. It hides the other two. The price text shows a bought
 * state, an over-capacity state or the price itself, and it pops in with a bounce whenever the
 * bought state differs from the previous SetPrice call. A click broadcasts the item's product id.
 */
using UnityEngine;
using EatMe.Character;
using UnityEngine.UI;
using TMPro;
using EatMe.UI.Bubble;
using System;
using System.Linq;
using EatMe.Config;
using BranoVex.Util;
using EatMe.Tutorial;
using SmartLocalization;
using EatMe.FishBowl;
using Calleza.Enums;
using EatMe.Scripts.Util;

namespace EatMe.Shop
{
    public class LobbyShopItemView : ShopItemViewBase
    {
        public Text titleText;
        public Image icon;
        public Image itemBG;
        public TextMeshProUGUI priceText;
        public Color priceNormalColor;
        public Color priceNotEnoughColor;
        public Button button;
        public TextMeshProUGUI AmountText;
        public FishIcon fishIcon;
        
        public BubbleMsgViewData bubbleData;
        public Shadow titleShadow;
        public FishBowlImageView fishBowlImageView;

        public RectTransform offerTag;
        public TextMeshProUGUI offerText;
        public TextMeshProUGUI offerExtraText;
        public Transform parent;

        public Color offerYellow;
        public Color offerGreen;

        public CanvasGroup fullTicketCanvas;
        public TextMeshProUGUI fullTicketText;

        public IconScaleData[] iconScaler;

        /// <summary>
        /// saleColor tints the price of an affordable discounted item. dimColor greys the icon of a
        /// daily item that can't be bought.
        /// </summary>
        private Color saleColor = Color.yellow;
        private Color dimColor = Color.gray;

        /// <summary>
        /// Holds the bought state from the previous SetPrice call. Because it starts true, the
        /// first call for an item not yet bought also plays the pop-in animation.
        /// </summary>
        private bool lastPurchaseStatus = true;

        protected override void Awake()
        {
            base.Awake();
            button.onClick.AddListener(OnButtonClicked);
            fishIcon.PlayAnimation(false);
            titleShadow.enabled = true;
            // These localized texts are set only once here. The over-capacity message is formatted
            // with the localized word "Ticket".
            offerExtraText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("ShopItem_extra");
            fullTicketText.text = string.Format(LanguageManager.Instance.GetTextValue("ITEM_EXCEED_MAXIMUM_CAPACITY"), LanguageManager.Instance.GetTextValue("Ticket"));
        }

        public override void SetItem(ShopItem item)
        {
            // Item is assigned before the setters because SetAmount, SetItemIcon and SetPrice read
            // Item directly.
            Item = item;
            SetTitle(item.ItemDisplayName);
            SetItemIcon(item.itemType, item.ItemId, item.ItemRarity);
            SetAmount(item.ItemExtraValue);
            // Sale is passed when NewPrice is below ItemPrice. For example, 80 against 100 picks
            // saleColor if the item is affordable.
            SetPrice(item.NewPrice < item.ItemPrice);
            // For other product types SetOfferTag isn't called, so the tag keeps whatever active
            // state it already had.
            if (item.itemType == ProductType.ITEM || item.itemType == ProductType.CHEST || item.itemType == ProductType.PREMIUM_CURRENCY)
            {
                SetOfferTag(item.CountMod);
            }
            // Only daily items have their button's interactable state driven by IsPurchasable. For
            // all other items it is left unchanged.
            if (Item is DailyShopItem)
            {
                button.interactable = Item.IsPurchasable;
            }
        }
        
        public override LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            return new LobbyTutorialAction(LobbyTutorialActionType.TOOLTIP, bubbleData, state);
        }

        /// <summary>
        /// val acts as a multiplier. For example, val 1.5 gives percent 50, the tag is shown, and
        /// the text reads "50%" or "50" depending on the config flag. A val of 1 or less hides the
        /// tag. A rounded percent of exactly 33 or 83 is coloured green, and any other value
        /// yellow.
        /// </summary>
        protected void SetOfferTag(float val)
        {
            var enablePersentage = ConfigService.Instance.GetConfigBool(ConfigNames.SHOP_ENABLE_PERSENTAGE);
            float percent = Mathf.Round((val - 1f) * 100f);
            offerTag.gameObject.SetActive(val > 1f);
            offerText.text = string.Format(enablePersentage ? "{0}%" : "{0}", percent);
            offerText.color = percent == 33 || percent == 83 ? offerGreen : offerYellow;
        }

        protected void SetAmount(int amount)
        {
            // AmountText is optional. A count is shown only for items, premium currency and
            // tournament tickets, and only when it is above zero; otherwise the text is blank.
            if (AmountText != null)
            {
                if (Item.itemType == ProductType.ITEM || Item.itemType == ProductType.PREMIUM_CURRENCY || Item.IsTournamentTicket)
                {
                    AmountText.text = amount > 0 ? amount.ToString() : string.Empty;
                }
                else
                {
                    AmountText.text = string.Empty;
                }
            }
        }

        protected void SetTitle(string title)
        {
            this.titleText.text = title;
        }

        private bool IsTicket(int itemId)
        {
            // Mathf.FloorToInt(3000f) is 3000, so this matches item id 3000 only.
            return itemId == Mathf.FloorToInt(3000f);
        }

        protected void SetItemIcon(ProductType itemType, int itemId, Rarity rarity)
        {
            // The rarity background appears only for ITEM products, and not for id 3000.
            itemBG.gameObject.SetActive(itemType == ProductType.ITEM && !IsTicket(itemId));
            
            if (itemType == ProductType.SKIN)
            {
                // Skin ids pair up per fish type. For example, id 5 gives type 2 variant 1, and id
                // 6 gives type 2 variant 2; the level is always 0.
                var type = (itemId - 1) / 2;// calculate fish type
                var variant = ((itemId - 1)%2) + 1;
                
                fishIcon.SetFish((FishType)type, 0, variant);
            }
            else if (itemType == ProductType.FISH)
            {
                // For fish, the tens give the type and the last digit gives the level. For
                // example, id 23 gives type 2 at level 3.
                var type = itemId / 10;
                var levelInt = (itemId % 10);
                var level = Convert.ToSByte(levelInt);

                fishIcon.SetFish((FishType)type, level);
            }
            else if (itemType == ProductType.CHEST)
            {
                fishBowlImageView.UpdateImage(GetFishBowlRarityByItemId(itemId));
            }
            else
            {
                Sprite itemIconSprite = GetItemIconSprite(itemType, itemId);
                if (itemType == ProductType.ITEM)
                {
                    itemBG.sprite = GetPartsBGSprite(rarity);
                }

                icon.sprite = itemIconSprite;

                // The first iconScaler entry matching both protectType and itemId sets the scale.
                // Without a match the scale is 1.
                var iconData = iconScaler.FirstOrDefault((data) => data.protectType == itemType && data.itemId == itemId);
                icon.transform.localScale = Vector3.one * (iconData != null ? iconData.scale : 1.0f); 
            }
            // The sprite icon is enabled only for types drawn with a sprite. The fish icon's
            // resources are unloaded whenever the fish icon isn't used.
            icon.enabled = itemType != ProductType.SKIN && itemType != ProductType.CHEST && itemType != ProductType.FISH;
            fishIcon.gameObject.SetActive(itemType == ProductType.SKIN || itemType == ProductType.FISH);
            if (itemType != ProductType.SKIN && itemType != ProductType.FISH)
                fishIcon.UnloadFishIcon();

            fishBowlImageView.gameObject.SetActive(itemType == ProductType.CHEST);

            if (Item is DailyShopItem)
            {
                // The dimming applies only to daily items. Other items keep whatever icon colour
                // was set before.
                icon.color = (Item.IsPurchasable) ? Color.white : dimColor;
            }
        }

        protected Sprite GetItemIconSprite(ProductType itemType, int itemId)
        {
            return ResourcesService.Instance.GetShopItemIcon(itemType, itemId);
        }

        private Sprite GetPartsBGSprite(Rarity type)
        {
            return ResourcesService.Instance.GetItemBGSprite(type);
        }

        protected void SetPrice(bool isOnSale)
        {
            // The bought state takes priority over the over-capacity state, which takes priority
            // over the price string.
            if (IsItemAlreadyBought)
            {
                this.priceText.text = LanguageManager.Instance.GetTextValue("ALREADY_BOUGHT");
            }
            else if (Item.IsExceedMaximumCapacity)
            {
                this.priceText.text = string.Format(LanguageManager.Instance.GetTextValue("ITEM_EXCEED_MAXIMUM_CAPACITY"), LanguageManager.Instance.GetTextValue("Ticket"));
            }
            else
            {
                this.priceText.text = Item.PriceString;
            }

            if (!lastPurchaseStatus == IsItemAlreadyBought)
            {
                priceText.transform.localScale = Vector3.zero;
                iTween.ScaleTo(priceText.gameObject, iTween.Hash("scale", Vector3.one, "easetype", iTween.EaseType.easeOutBounce, "time", 1f));
            }

            // When over capacity, the full-ticket overlay replaces the price text.
            fullTicketCanvas.alpha = Item.IsExceedMaximumCapacity ? 1 : 0;
            priceText.enabled = !Item.IsExceedMaximumCapacity;
            lastPurchaseStatus = IsItemAlreadyBought;

            // Real-money prices are always white. Otherwise, a purchasable and affordable item
            // uses the sale or normal colour, and anything else uses priceNotEnoughColor.
            priceText.color = Item.PriceCurrency == CurrencyType.REAL_MONEY ? Color.white :
                                    Item.IsPurchasable && Item.IsEnoughPrice ? (isOnSale ? saleColor : priceNormalColor) : priceNotEnoughColor;
        }

        private void OnButtonClicked()
        {
            BoardcastPurchaseItem(Item.ProductId);
        }
    }
}
