/*
 * Runs the lobby shop page. Initialize subscribes to the shop, fish collection, Tapjoy, player
 * data, game state and back button services. Their callbacks cache the regular item list, the
 * daily item list and the daily timer, and push each into the view when one is loaded. LoadView
 * wires the view's events and replays the cached state, and UnloadView unwires them, so data may
 * arrive before or after the view exists. Purchase requests from the view are routed by the
 * product's market and product type to a daily-shop purchase, a confirmation popup or a direct
 * in-app purchase.
 */
using Calleza.Enums;
using UnityEngine;
using BranoVex;
using System.Collections.Generic;
using System.Linq;
using BranoVex.InAppPurchase;
using BranoVex.Util;
using EatMe.Tapjoy;
using EatMe.Tutorial;
using EatMe.FishCollection;
using EatMe.UI.Lobby_2_0;
using EatMe.Analytics;
using EatMe.Config;
using EatMe.GameData;
using EatMe.GameState;
using EatMe.Scripts.Util;
using EatMe.Util;

namespace EatMe.Shop
{
    public class ShopController : BasicController<ShopView>, ILobbyPageController
    {
        public Transform ViewTransform { get { return View.transform; } }

        public Calleza.Enums.PageType pageType { get { return Calleza.Enums.PageType.SHOP; } }

        // List from product service
        private List<ShopItem> ShopItems;
        private List<DailyShopItem> DailyItems;

        // Currently selected category
        private ShopCategoryType selectedCategory;
        /// <summary>
        /// Set only by ShowPage; a loaded view can still exist while this is false.
        /// </summary>
        private bool IsPageShowing = false;

        // Timer for daily item
        private long dailyShopTimer;

        // tapjoy sale
        private bool doesSaleExist;

        public ShopController() : base() { }

        // Page service data source section
        public override void Initialize()
        {
            // ShopService(Daily Shop) event regist
            Singleton<ShopService>.Instance.OnDailyItemsUpdated += SetDailyItems;
            Singleton<ShopService>.Instance.OnDailyItemTimerUpdated += UpdateDailyItemTimer;
            Singleton<ShopService>.Instance.OnRequestShowShopCategory += SetShopListFocusTo;
            Singleton<ShopService>.Instance.OnShopItemsUpdated += SetShopItems;

            Singleton<FishCollectionService>.Instance.OnReceivedCollectableFish += OnReceivedCollectableFish;

            // TapjoyService regist
            Singleton<TapjoyService>.Instance.OnStarterPackContentReady += OnTapjoySaleUpdated;
            Singleton<TapjoyService>.Instance.OnStarterPackPurchased += OnTapjoySaleUpdated;

            // PlayerGameDataService regist
            Singleton<PlayerGameDataService>.Instance.OnPlayerTicketUpdated += UpdateShopItems;

            // GameStateService regist
            Singleton<GameStateService>.Instance.OnGameStateUpdated += OnGameStateUpdated;

            //Back button
            MonoSingleton<ServiceBackButton>.Instance.OnAndroidBackButtonClickedEvent += OnAndroidBackButtonClicked;
        }

        /// <summary>
        /// Leaving for the TABLE state releases the view only while the page is hidden; a showing
        /// page keeps its view.
        /// </summary>
        void OnGameStateUpdated(Calleza.Enums.GameState state)
        {
            if (state == Calleza.Enums.GameState.TABLE && false == IsPageShowing)
            {
                UnloadView();
            }
        }

        // Create or delete shop item slots
        internal override void LoadView()
        {
            base.LoadView();

            // Each handler added here is removed in UnloadView; if the two lists go out of step, a
            // reloaded view fires a handler twice.
            View.OnRequestPurchaseItemEvent += OnRequestPurchaseItem;
            View.OnRequestShowCategoryEvent += SetShopListFocusTo;
            View.OnRequestBackToPrevPage += OnRequestBackToPrevPage;
            View.OnSaleButtonClickedEvent += OnSaleButtonClicked;

            // A view created after the data arrived starts empty, so the cached lists are pushed
            // here.
            UpdateShopItems();

            // For Coach Mark
            if (dailyShopTimer > 0)
                UpdateDailyItemTimer(dailyShopTimer);

            // Recomputes the sale flag and shows or hides the sale button on the fresh view.
            OnTapjoySaleUpdated();
        }

        internal override void UnloadView()
        {
            // When no view is loaded this does nothing, so repeated unloads are harmless.
            if (View != null)
            {
                View.OnRequestPurchaseItemEvent -= OnRequestPurchaseItem;
                View.OnRequestShowCategoryEvent -= SetShopListFocusTo;
                View.OnRequestBackToPrevPage -= OnRequestBackToPrevPage;
                View.OnSaleButtonClickedEvent -= OnSaleButtonClicked;
                base.UnloadView();

            }
        }

        void OnReceivedCollectableFish(FishSet fishSet)
        {
            if (View != null)
            {
                if (DailyItems != null)
                {
                    IEnumerable<DailyShopItem> items = DailyItems.Where(item => item.itemType == ProductType.FISH);
                    if (items.Count() > 0)
                    {
                        // Integer division ties a daily fish item to its fish, e.g. ItemId 125 /
                        // 10 = 12 matches FishId 12, so only a related collection change redraws
                        // the daily items.
                        if (items.Any(item => (item.ItemId / 10) == fishSet.FishId))
                        {
                            View.UpdateDailyItems(DailyItems.ToArray());
                        }
                    }
                }
            }
        }

        void OnRequestBackToPrevPage()
        {
            Singleton<LobbyService>.Instance.ShowPage(Calleza.Enums.PageType.BATTLE);
        }

        void OnTapjoySaleUpdated()
        {
            doesSaleExist = Singleton<TapjoyService>.Instance.ActiveSale != null;

            if (View != null)
            {
                View.EnableSaleGameObject(doesSaleExist);
            }
        }

        void OnSaleButtonClicked()
        {
            Singleton<TapjoyService>.Instance.ShowStarterPack();
        }

        void OnAndroidBackButtonClicked()
        {
            // The back button exits only while the lobby is active and this page is the one
            // showing.
            if (Singleton<GameStateService>.Instance.CurrentState == Calleza.Enums.GameState.LOBBY && IsPageShowing)
            {          
                MonoSingleton<ServiceBackButton>.Instance.OnRequestExit();         
            }
        }

        void OnShowShopPage()
        {
            LobbyTutorial();
        }

        void UpdateShopItems()
        {
            if (View != null)
            {
                if (ShopItems != null)
                {
                    // Only items passing IsProductAvailable reach the view, while ShopItems keeps
                    // all of them.
                    View.UpdateShopItems(ShopItems.Where(item => item.IsProductAvailable).ToArray());
                }

                if (DailyItems != null)
                {
                    View.UpdateDailyItems(DailyItems.ToArray());
                }

                if (ShopItems != null)
                {
                    // Reapplies the stored category after the lists are redrawn; before any
                    // selection this is the enum's default value.
                    SetShopListFocusTo(selectedCategory);
                }
            }
        }// UpdateShopItems

        void OnSuccessfullyShownVideoAd()
        {
            Singleton<ShopService>.Instance.SendSuccessfulVideoAdWatchedEvent();
        }

        void ShowTapjoyOfferWall()
        {
            Singleton<TapjoyService>.Instance.ShowOfferWall();
        }

        void OnRequestPurchaseItem(string productId)
        {
            // First throws an InvalidOperationException when the id is not in the in-app purchase
            // catalog.
            AppProduct seletedProduct = MonoSingleton<ServiceIAP>.Instance.Products.First(p => p.productId == productId);

            // The market type is checked before the product type, so any product in a daily store
            // goes through BuyProduct rather than a popup.
            if(seletedProduct.MarketType == MarketType.DAILY_CHIPS_STORE || seletedProduct.MarketType == MarketType.DAILY_PREMIUM_STORE){
                ShopItem dailyItem = DailyItems.FirstOrDefault(item => item.ProductId == productId);

                BuyProduct(dailyItem);
            }
            else if(seletedProduct.ProductType == ProductType.CHEST && seletedProduct.MarketType == MarketType.PREMIUM_CURRENCY_STORE){
                // The cost is truncated to int for the popup.
                PopupController<Popup.BuyShopItemPopupController>.Instance.ShowBuyPremiumShopItem((productId), seletedProduct.ItemId, (int)seletedProduct.Cost);
            }
            else if(seletedProduct.ProductType == ProductType.CHIPS || seletedProduct.ProductType == ProductType.PREMIUM_CURRENCY){
                ShopItem selectedShopItem = ShopItems.FirstOrDefault(item => item.ProductId == productId);

                PopupController<BuyCurrencyPopupController>.Instance.ShowBuyCurrencyPopup(selectedShopItem);
            }
            else if(seletedProduct.ProductType == ProductType.ITEM){
                ShopItem ticketItem = ShopItems.FirstOrDefault(item => item.ProductId == productId);
                // The popup is told up front whether the player can currently afford the item.
                PopupController<BuyDailyItemPopupController>.Instance.ShowBuyDailyItemPopup(ticketItem, ticketItem.CanBuy());
            }
            else{
                // Every other product goes straight to a consumable in-app purchase.
                MonoSingleton<ServiceIAP>.Instance.PurchaseConsumableProduct(productId);
            }
        }

        public void ShowPage(bool flag)
        {
            // The flag is set before SetActive, so handlers run during activation already see the
            // new state.
            IsPageShowing = flag;
            SetActive(flag);
            if (flag)
                OnShowShopPage();
        }

        public void SetShopItems(ShopItem[] items)
        {
            // Stores a copy as a list, so the removals in SetDailyItems do not touch the caller's
            // array.
            ShopItems = items.ToList();
            UpdateShopItems();
        }

        public void SetDailyItems(DailyShopItem[] items)
        {
            DailyItems = items.ToList();

            if (View != null)
            {
                View.UpdateDailyItems(items);
            }

            // Takes every daily product out of the regular list, so a product offered in the daily
            // shop appears in only one place.
            DailyItems.ForEach(dailyItem => 
            {
                ShopItems.RemoveAll(item => item.ProductId.CompareTo(dailyItem.ProductId) == 0);
            });

            // Check Tooltip item at Shopper
            if (Singleton<LobbyController>.Instance.currentPage == Calleza.Enums.PageType.SHOP)
            {
                LobbyTutorial();
            }
        }//SetDailyItems

        public void SetShopListFocusTo(ShopCategoryType type)
        {
            // Stored so UpdateShopItems can restore the same category after a refresh.
            selectedCategory = type;

            if (View != null)
            {
                View.ShowCategoryPage(type);
                View.ShowPurchaseRemoveAdsText(EatMe.Scripts.GameData.GameDataContainer.AdsEnabled);
            }
        }

        public ShopItem GetFishSkinShopItem(int skinId)
        {
            BranoVex.Util.Debug.Log("====>SHOP ITEM HAS Skins ?? " + ShopItems.Any(x => x.itemType == ProductType.SKIN));
            // Returns null when no SKIN item has this ItemId.
            return ShopItems.FirstOrDefault(item => item.itemType == ProductType.SKIN && item.ItemId == skinId);
        }

        public void UpdateDailyItemTimer(long sec)
        {
            // Cached even without a view, for replay in LoadView.
            dailyShopTimer = sec;
            if (View != null)
            {
                View.UpdateDailyItemTimer(sec);
            }
        }// UpdateDailyItemTimer

        void LobbyTutorial()
        {
            // Runs at most once per player: the config flag is false until the tooltip is shown,
            // and it is set to true right after.
            if (!MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.DAILY_SHOP_TOOLTIP) && DailyItems != null)
            {
                if (DailyItems.Any(item => item.CanBuy() == false))
                {
                    Singleton<TooltipService>.Instance.ShowTooltip(View.GetLobbyTutorialAction(LobbyTutorialState.DAILY_SHOP_TOOLTIP), null);
                    MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.DAILY_SHOP_TOOLTIP, true);
                }
            }
        }// LobbyTutorial

        /// <summary>
        /// Buys a daily item at its final price when the balance covers it, and otherwise opens the
        /// not-enough popup for that currency.
        /// </summary>
        void BuyProduct(ShopItem item)
        {
            if (item.IsEnoughPrice)
            {
                Singleton<ShopService>.Instance.BuyDailyShopItem(item.ProductId);
            }
            else
            {
                PopupController<NotEnoughCurrencyPopupController>.Instance.ShowNotEnoughPopup(item.PriceCurrency, AcquireItemSource.NOT_ENOUGH_FOR_ITEMS);
            }
        }
    }//class ShopController
}//namespace EatMe.Shop
