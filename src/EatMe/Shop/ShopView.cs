/*
 * Drives the scrolling shop screen: four category sections stacked in a vertical layout, a
 * category tab panel and a permanent banner. Purchase, back, sale and category requests from child
 * views are passed on as this view's own events. As the user scrolls, the section's position in
 * the content is turned into a normalized scroll value so the matching tab can be highlighted.
 * Jumps to a category or an item are tweened with iTween. While the tween field is set, scroll
 * callbacks leave the tab and the banner unchanged.
 */
using System.Collections;
using System.Linq;
using EatMe.Lobby;
using EatMe.Tutorial;
using EatMe.Util;
using Calleza.Enums;
using UnityEngine;
using UnityEngine.UI;


namespace EatMe.Shop
{
    public class ShopView : BasicView
    {
        public event System.Action<ShopCategoryType> OnRequestShowCategoryEvent;
        public event System.Action<string> OnRequestPurchaseItemEvent;
        public event System.Action OnRequestBackToPrevPage;
        public event System.Action OnSaleButtonClickedEvent;

        public Button backButton;
        public ShopCategoryViewBase dailyItemsView;
        public ShopCategoryViewBase fishTankItemsView;
        public ShopCategoryShellView shellsItemsView;
        public ShopCategoryViewBase coinsItemsView;
        public TapjoySaleButtonView TapjoySaleButtonView;

        public VerticalLayoutGroup verticleLayout;
        public ShopCategoryPanelView categoryPanel; 
        public ScrollRect scrollRect;
        public ShopPermanentBannerView permanentBanner;

        private const string DAILY_ITEM_TIMER_FORMAT = "ShopListTitle_DailyItem";

        /// <summary>
        /// Non-null while a layout re-enable is pending, so several update completions schedule
        /// only one coroutine.
        /// </summary>
        private Coroutine updateCompletedTask;

        /// <summary>
        /// The viewport's rect; its height is subtracted from the content height to give the
        /// scrollable distance.
        /// </summary>
        private RectTransform ScrollViewRectTransform;
        private RectTransform verticalRectTransform;
        /// <summary>
        /// Sections in top-to-bottom order. The array is also indexed by (int)ShopCategoryType, so
        /// its order must match the enum values.
        /// </summary>
        private ShopCategoryViewBase[] shopCategoryViews;


        /// <summary>
        /// Set whenever a jump tween starts; the scroll callback checks it before changing the tab
        /// or the banner.
        /// </summary>
        private iTween tween;


        private void Awake()
        {
            ScrollViewRectTransform = scrollRect.GetComponent<RectTransform>();
            verticalRectTransform = verticleLayout.GetComponent<RectTransform>();
            shopCategoryViews = new ShopCategoryViewBase[] { dailyItemsView, fishTankItemsView, shellsItemsView, coinsItemsView };
            scrollRect.onValueChanged.AddListener(OnScrollviewUpdated);

            dailyItemsView.OnPurchasedEvent += OnRequestPurchaseItem;
            fishTankItemsView.OnPurchasedEvent += OnRequestPurchaseItem;
            shellsItemsView.OnPurchasedEvent += OnRequestPurchaseItem;
            coinsItemsView.OnPurchasedEvent += OnRequestPurchaseItem;
            permanentBanner.OnRequestPurchaseItem += OnRequestPurchaseItem;

            dailyItemsView.OnUpdateCompletedEvent += OnUpdateItemCompleted;
            fishTankItemsView.OnUpdateCompletedEvent += OnUpdateItemCompleted;
            shellsItemsView.OnUpdateCompletedEvent += OnUpdateItemCompleted;
            coinsItemsView.OnUpdateCompletedEvent += OnUpdateItemCompleted;

            categoryPanel.OnRequestChangeCategoryEvent += OnRequestShowCategory;
            permanentBanner.OnRequestFocusToShopItemEvent += FocusToItem;
            
            TapjoySaleButtonView.OnSaleButtonClickedEvent += OnSaleButtonClicked;
            backButton.onClick.AddListener(OnBackClicked);
            // Starts with an empty daily list so the daily tab reflects the daily section's state
            // before any server data arrives.
            UpdateDailyItems(new ShopItem[] {});
        }

        private void OnScrollviewUpdated(Vector2 pos)
        {
            if (tween == null)
            {
                // The scroll position is normalized, with 1 at the top and 0 at the bottom.
                ShopCategoryType type = VecticalPositionToShopCategoryType(pos.y);
                categoryPanel.SetCategory(type);
                // The banner is hidden whenever the fish tank section is the current one.
                permanentBanner.SetActive(type != ShopCategoryType.FISH_TANK);
            }
        }

        private ShopCategoryType VecticalPositionToShopCategoryType(float y)
        {
            // Return the first category if vectical pos at top
            if (y >= 1f)
            {
                // Only active sections count, both here and in the scan below.
                return shopCategoryViews.First(shop => shop.gameObject.activeSelf).categoryType;
            }

            // Return the last category if vectical pos at bottom
            if (y <= 0f)
            {
                return shopCategoryViews.Last(shop => shop.gameObject.activeSelf).categoryType;
            }

            // Scrollable distance is the content height minus the viewport height.
            float scrollRectHeight = verticalRectTransform.rect.height - ScrollViewRectTransform.rect.height;
            float vecticalPosSegment = 0f;

            // Iterate from last category
            for (int i = shopCategoryViews.Length - 1; i >= 0; i--)
            {
                if (shopCategoryViews[i].gameObject.activeSelf)
                {
                    // Converts the section's top offset into a normalized scroll value. For
                    // example, content 3000 and viewport 1000 give 2000 scrollable; anchored y
                    // -800 with top padding 200 gives 1 - 600/2000 = 0.7.
                    vecticalPosSegment = (1f - Mathf.Abs(shopCategoryViews[i].RectTransform.anchoredPosition.y + verticleLayout.padding.top) / scrollRectHeight);
                    // Scanning from the bottom, the first section whose start is at or above the
                    // current position wins; a 0.01 tolerance treats near-equal values as a match.
                    if (y <= vecticalPosSegment || Mathf.Abs(y - vecticalPosSegment) < 0.01f)
                    {
                        return shopCategoryViews[i].categoryType;
                    }
                }
            }

            // Falls back to the first active section if no section matched.
            return shopCategoryViews.First(shop => shop.gameObject.activeSelf).categoryType;
        }

        private void OnUpdateItemCompleted()
        {
            // Turning the layout off and back on one frame later makes it lay out again after the
            // items change.
            if (verticleLayout.enabled)
            {
                verticleLayout.enabled = false;

                if (updateCompletedTask == null)
                {
                    updateCompletedTask = StartCoroutine(EnableVerticleLayout());
                }
            }
        }

        private IEnumerator EnableVerticleLayout()
        {
            // Waits one frame before re-enabling.
            yield return null;
            verticleLayout.enabled = true;
            updateCompletedTask = null;
        }

        private void OnSaleButtonClicked()
        {
            if (OnSaleButtonClickedEvent != null)
            {
                OnSaleButtonClickedEvent();
            }
        }

        private void OnBackClicked()
        {
            if (OnRequestBackToPrevPage != null)
            {
                OnRequestBackToPrevPage();
            }
        }

        private void OnRequestPurchaseItem(string productId)
        {
            if (OnRequestPurchaseItemEvent != null)
            {
                OnRequestPurchaseItemEvent(productId);
            }
        }

        public void UpdateDailyItems(ShopItem[] items)
        {
            dailyItemsView.UpdateItems(items);
            categoryPanel.EnableCategoryButton(ShopCategoryType.DAILY_ITEM, dailyItemsView.gameObject.activeSelf);
        }

        public void UpdateShopItems(ShopItem[] items)
        {
            // Permenant banner item should only be a chests
            var data = items.Where(item => item.itemType == ProductType.CHEST && item.PriceCurrency == CurrencyType.REAL_MONEY );
            fishTankItemsView.UpdateItems(items.Where(item => item.itemType == ProductType.CHEST).ToArray());
            shellsItemsView.UpdateItems(items.Where(item => item.itemType == ProductType.PREMIUM_CURRENCY).ToArray());
            coinsItemsView.UpdateItems(items.Where(item => item.itemType == ProductType.CHIPS).ToArray());

            // The banner shows the cheapest candidate by NewPrice, or null when there are none.
            var orderedData = data.OrderBy(item => item.NewPrice);
            permanentBanner.SetItem(orderedData.FirstOrDefault());

            // Each tab is enabled according to whether its section is still active after
            // UpdateItems.
            categoryPanel.EnableCategoryButton(ShopCategoryType.FISH_TANK, fishTankItemsView.gameObject.activeSelf);
            categoryPanel.EnableCategoryButton(ShopCategoryType.SHELL, shellsItemsView.gameObject.activeSelf);
            categoryPanel.EnableCategoryButton(ShopCategoryType.COINS, coinsItemsView.gameObject.activeSelf);
        }

        public void UpdateDailyItemTimer(long sec)
        {
            // The time left is formatted as hours, minutes and seconds and placed into the
            // localized title format.
            dailyItemsView.SetCategoryTitle(DAILY_ITEM_TIMER_FORMAT, TimeUtil.GetHMSTimeStringBySec(sec));
        }

        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            return dailyItemsView.GetLobbyTutorialAction(state);
        }

        public override void SetActive(bool flag)
        {
            base.SetActive(flag);
        }

        public void ShowCategoryPage(ShopCategoryType type)
        {
            int index = (int) type;
            // Types outside the array still select their tab but do not scroll.
            if (index >= 0 && index < shopCategoryViews.Length)
            {
                float vecticalPos = GetVerticlePositionByCategory(type);
                // Moves the content's local y to the section's position over 0.25 s.
                tween = iTween.MoveTo(verticalRectTransform.gameObject, iTween.Hash("y", vecticalPos, "islocal", true, "time", 0.25f));
            }
            categoryPanel.SetCategory(type);
        }

        public void FocusToItem(ShopItem item)
        {
            var verticalPos = verticalRectTransform.anchoredPosition;
            
            ShopCategoryViewBase shopCategory = null;
            ShopItemViewBase shopItemView = null;
            // Stops at the first section that has a view for this item, leaving shopCategory set
            // to that section.
            for (int i = 0; i < shopCategoryViews.Length && shopItemView == null; i ++)
            {
                shopCategory = shopCategoryViews[i];
                shopItemView = shopCategoryViews[i].GetViewByData(item);
            }

            if (item != null)
            {
                verticalPos.y = GetVerticlePositionByCategory(shopCategory.categoryType);
                // Adds twice the section's grid offset and the absolute offset of the item's view
                // to the section's scroll position.
                verticalPos.y += shopCategory.GridAnchoredPositionY * 2f + Mathf.Abs(shopItemView.AnchoredPosY);
                tween = iTween.MoveTo(verticalRectTransform.gameObject, iTween.Hash("y", verticalPos.y, "islocal", true, "time", 0.25f));
                categoryPanel.SetCategory(shopCategory.categoryType);
            }
        }

        protected float GetVerticlePositionByCategory(ShopCategoryType type)
        {
            var verticalPos = verticalRectTransform.anchoredPosition;
            int index = (int) type;
            if (index >= 0 && index < shopCategoryViews.Length)
            {
                float scrollRectHeight = verticalRectTransform.rect.height - ScrollViewRectTransform.rect.height;
                // Content offset that brings the section's top to the viewport's top, clamped to
                // the scrollable range. For example, anchored y -800 with padding 200 gives 600,
                // which lies within 0 to 2000.
                verticalPos.y = Mathf.Clamp(-shopCategoryViews[index].RectTransform.anchoredPosition.y - verticleLayout.padding.top, 0, scrollRectHeight);
            }

            // For an out-of-range type, the current content y is returned unchanged.
            return verticalPos.y;
        }

        public void EnableSaleGameObject(bool enable)
        {
            TapjoySaleButtonView.gameObject.SetActive(enable);
        }

        public void ShowPurchaseRemoveAdsText(bool show)
        {
            shellsItemsView.ShowPurchaseToRemoveAdsText(show);
        }

        private void OnRequestShowCategory(ShopCategoryType category)
        {
            if (OnRequestShowCategoryEvent != null)
            {
                OnRequestShowCategoryEvent(category);
            }
        }
    }
}
