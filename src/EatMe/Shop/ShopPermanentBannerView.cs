/*
 * Shows a permanent shop banner. The buy button raises the base purchase event. The banner itself
 * raises OnRequestFocusToShopItemEvent with the item instead of buying, and SetActive keeps the
 * banner hidden while no item is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Shop
{
    public class ShopPermanentBannerView : ShopItemViewBase
    {
        /// <summary>
        /// Raised with the whole item, so a listener can work out where to focus.
        /// </summary>
        public event System.Action<ShopItem>  OnRequestFocusToShopItemEvent;

        public Image bannerImage;
        public Button bannerButton;
        public Button buyButton;
        public TMPro.TextMeshProUGUI orgPriceText;
        public TMPro.TextMeshProUGUI priceText;
        public TMPro.TextMeshProUGUI tagText;
        public CanvasGroup offerTag;
        public Text packageName;

        bool isActive = false;

        protected override void Awake()
        {
            base.Awake();
            buyButton.onClick.AddListener(OnBuyClicked);
            bannerButton.onClick.AddListener(OnRequestFocusToCategory);
        }

        public override void SetItem(ShopItem item)
        {
            base.SetItem(item);
            // A null item leaves the old texts in place, but base.SetItem has already cleared
            // Item, so the next SetActive hides the banner.
            if (item != null)
            {
                packageName.text = item.ItemDisplayName;
                // The banner comes from ImageId - 1, e.g. ImageId 1 gives 0.
                bannerImage.sprite = ResourcesService.Instance.GetPackageFishTankBanner(item.PriceCurrency, item.ImageId - 1, true);
                orgPriceText.text = item.OriginPriceString;
                priceText.text = item.PriceString;

                float OffRatio = Mathf.Round(item.PriceDiscountRatio * 100);
                tagText.text = string.Format("{0:0}% OFF", OffRatio);
                // The tag shows only for a positive discount on a real-money item.
                SetCanvasGroupActive(offerTag, OffRatio > 0 && item.PriceCurrency == CurrencyType.REAL_MONEY);
            }
        }//SetItem

        public override void SetActive(bool flag)
        {
            isActive = flag;

            // A true flag shows the banner only while an item is set.
            base.SetActive(isActive && Item != null);
        }

        void OnBuyClicked()
        {
            if (Item != null)
            {
                BoardcastPurchaseItem(Item.ProductId);
            }
            else
            {
                Debug.LogWarning("[ShopPermanentBannerView] OnBuyClicked() Item is NULL");
            }
        }

        void OnRequestFocusToCategory()
        {
            // Nothing is raised without a listener or an item.
            if (OnRequestFocusToShopItemEvent != null && Item != null)
            {
                OnRequestFocusToShopItemEvent.Invoke(Item);
            }
        }
    }
}
