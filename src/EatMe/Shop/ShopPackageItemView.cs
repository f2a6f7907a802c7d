/*
 * Shows a package shop slot with its name, its final and original prices, a percent-off tag and a
 * banner. Both buttons raise the base purchase event with the product id. The discount tag and the
 * original price appear only for real-money packages.
 */
using UnityEngine;
using UnityEngine.UI;
using Calleza.Enums;
using BranoVex;

namespace EatMe.Shop
{
    public class ShopPackageItemView : ShopItemViewBase
    {
        /// <summary>
        /// Same ordering as in the fish tank view: position in the array is the banner index for
        /// non-real-money packages.
        /// </summary>
        static readonly Calleza.Enums.FishBowlRarity[] bannerIndex = {
            Calleza.Enums.FishBowlRarity.GIANT_TANK,
            Calleza.Enums.FishBowlRarity.MAGICAL_TANK,
            Calleza.Enums.FishBowlRarity.SUPER_MAGICAL_TANK,
            Calleza.Enums.FishBowlRarity.CLAN_TANK
        };

        public Image packageBackground;
        public Button packageButton;
        public Button buyButton;
        public TMPro.TextMeshProUGUI priceText;
        public TMPro.TextMeshProUGUI orgPriceText;
        public TMPro.TextMeshProUGUI tagText;
        public CanvasGroup offerTag;
        public Text packageName;
        public CanvasGroup orgPriceCanvas;

        protected override void Awake()
        {
            base.Awake();

            packageButton.onClick.AddListener(OnRequestPurchasePackage);
            buyButton.onClick.AddListener(OnRequestPurchasePackage);
        }

        void OnRequestPurchasePackage()
        {
            BoardcastPurchaseItem(Item.ProductId);
        }

        Sprite GetSprite()
        {
            // A real-money package picks its banner by ImageId - 1, so ImageId 1 gives index 0.
            // Any other currency goes by the rarity mapped from ItemId.
            if (Item.PriceCurrency == CurrencyType.REAL_MONEY)
                return ResourcesService.Instance.GetPackageFishTankBanner(Item.PriceCurrency, Item.ImageId - 1, false);
            else
            {
                Calleza.Enums.FishBowlRarity rarity = GetFishBowlRarityByItemId(Item.ItemId);
                return ResourcesService.Instance.GetPackageFishTankBanner(Item.PriceCurrency, System.Array.IndexOf(bannerIndex, rarity), false);
            }

        }

        public override void SetItem(ShopItem item)
        {
            base.SetItem(item);

            packageName.text = item.ItemDisplayName;
            priceText.text = item.PriceString;
            orgPriceText.text = item.OriginPriceString;
            packageBackground.sprite = GetSprite();

            // A ratio of 0.25 rounds to 25 and becomes "25% OFF"; an item without a discount gives
            // 0.
            float OffRatio = Mathf.Round(item.PriceDiscountRatio * 100);

            tagText.text = string.Format("{0:0}% OFF", OffRatio);

            // The tag needs both a positive discount and real money, while the original price
            // shows for any real-money package.
            SetCanvasGroupActive(offerTag, OffRatio > 0 && item.PriceCurrency == CurrencyType.REAL_MONEY);
            SetCanvasGroupActive(orgPriceCanvas, item.PriceCurrency == CurrencyType.REAL_MONEY);
        }//SetItem
    }//class ShopPackageItemView
}//namespace EatMe.Shop
