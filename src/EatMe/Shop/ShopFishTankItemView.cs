/*
 * Shows a single fish tank shop slot. Both the tank button and the buy button raise the base
 * purchase event with the product id. SetItem turns the item's ItemId into a tank rarity and picks
 * the banner by that rarity's position in bannerIndex. It also shows the final price and the
 * best-value tag.
 */
using UnityEngine;
using UnityEngine.UI;


using EatMe.FishBowl;

namespace EatMe.Shop
{
    public class ShopFishTankItemView : ShopItemViewBase
    {
        /// <summary>
        /// A rarity's position here is the banner index, e.g. MAGICAL_TANK gives 1. A rarity not
        /// listed gives -1 from Array.IndexOf.
        /// </summary>
        static readonly Calleza.Enums.FishBowlRarity[] bannerIndex = {
            Calleza.Enums.FishBowlRarity.GIANT_TANK,
            Calleza.Enums.FishBowlRarity.MAGICAL_TANK,
            Calleza.Enums.FishBowlRarity.SUPER_MAGICAL_TANK,
            Calleza.Enums.FishBowlRarity.CLAN_TANK
        };

        public Image fishTankBackground;
        public Button fishTankButton;
        public Button buyButton;
        public TMPro.TextMeshProUGUI priceText;
        public TMPro.TextMeshProUGUI bestValueText;
        public CanvasGroup bestValue;
        public FishBowlImageView fishBowlImageView;
        public LayoutElement layoutElement;

        protected override void Awake()
        {
            base.Awake();

            fishBowlImageView.gameObject.SetActive(false);

            fishTankButton.onClick.AddListener(OnPurchaseClicked);
            buyButton.onClick.AddListener(OnPurchaseClicked);
        }

        void OnPurchaseClicked()
        {
            BoardcastPurchaseItem(Item.ProductId);
        }

        public override void SetItem(ShopItem item)
        {
            base.SetItem(item);

            Calleza.Enums.FishBowlRarity rarity = GetFishBowlRarityByItemId(item.ItemId);
            fishTankBackground.sprite = ResourcesService.Instance.GetPackageFishTankBanner(item.PriceCurrency, System.Array.IndexOf(bannerIndex, rarity), false);
            fishBowlImageView.UpdateImage(rarity, -1);

            priceText.text = Item.PriceString;

            // The best-value group is toggled by the item's BestValue flag alone.
            SetCanvasGroupActive(bestValue, item.BestValue);
        }//SetItem
    }//class ShopFishTankItemView
}//namespace EatMe.Shop
