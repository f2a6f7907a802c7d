/*
 * Keeps the shop catalogue in step with the in-app-purchase product list and with daily-sale
 * packets from the server, and reports changes to listeners through events. When the purchase
 * service reports new products, the regular list is rebuilt, the daily countdown restarts if time
 * remains, and both lists are broadcast. A daily-sales packet rebuilds the daily set and compares
 * its reset timestamp with the one stored in PlayerPrefs to decide whether to raise the shop
 * notification. It then runs the same product refresh so everything updates together. Successful
 * purchase results mark daily items as bought.
 */
using EatMe.Shop;
using System.Collections.Generic;
using System.Linq;
using EatMe.Analytics;
using EatMe.Config;
using EatMe.GameOver;
using BranoVex.Network;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Network.Packets;
using BranoVex.InAppPurchase;
using BranoVex.Util;
using UnityEngine;
using BranoVex.Util.TaskManager;
using EatMe.Scripts.Util;
using Debug = BranoVex.Util.Debug;


namespace EatMe.Shop
{
    public class ShopService : Singleton<ShopService>
    {
        /// <summary>
        /// Handle of the one-second repeating countdown; it is cancelled before being replaced, so
        /// this field never drives two countdowns at once.
        /// </summary>
        private RepeatableTask dailyItemCountdown;
        /// <summary>
        /// Seconds until the daily set resets; set from each daily-sales packet and lowered by one
        /// on each countdown tick.
        /// </summary>
        private int dailyItemTimeLeftInSec;
        /// <summary>
        /// Last daily reset timestamp seen, kept in PlayerPrefs across sessions; 0 means none has
        /// been seen yet.
        /// </summary>
        private int resetTimestampSecUtc;

        internal event System.Action<ShopItem[]> OnShopItemsUpdated;
        internal event System.Action<DailyShopItem[]> OnDailyItemsUpdated;
        internal event System.Action<ShopCategoryType> OnRequestShowShopCategory;
        internal event System.Action<long> OnDailyItemTimerUpdated;
        internal event System.Action OnDailyShopUpdated;

        private const string RESET_DAILY_SHOP_TIMESTAMP_IN_SEC_KEY = "RESET_DAILY_SHOP_TIMESTAMP_IN_SEC";
        private const string SHOP_NOTIFICATION_KEY = "SHOP_NOTIFICATION";

        /// <summary>
        /// Regular shop items keyed by product id; cleared and fully rebuilt on every product
        /// update.
        /// </summary>
        private readonly Dictionary<string, ShopItem> shopItems = new Dictionary<string, ShopItem>();
        /// <summary>
        /// Daily items keyed by product id; cleared and refilled on every daily-sales packet.
        /// </summary>
        private readonly Dictionary<string, DailyShopItem> dailyShopItems = new Dictionary<string, DailyShopItem>();

        public static bool IsShopSupported { get { return true; } }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            MonoSingleton<ServiceIAP>.Instance.OnProductsUpdated += OnProductsUpdated;
            Server.INSTANCE.RegisterPacketListeners(this);

            // Defaults to 0 when nothing is stored, which the daily-sales handler treats as a
            // first sighting and does not notify about.
            resetTimestampSecUtc = PlayerPrefs.GetInt(RESET_DAILY_SHOP_TIMESTAMP_IN_SEC_KEY, 0);
        }

        private void OnProductsUpdated()
        {
            shopItems.Clear();

            foreach (var appProduct in MonoSingleton<ServiceIAP>.Instance.Products)
            {
                // Daily-market products reach the shop only through the daily-sales packet, so the
                // regular list leaves them out.
                if (appProduct.MarketType == MarketType.DAILY_CHIPS_STORE || appProduct.MarketType == MarketType.DAILY_PREMIUM_STORE)
                {
                    continue;
                }

                if (IsShopProduct(appProduct.ProductType))
                {
                    shopItems.Add(appProduct.productId, CreateShopItem<ShopItem>(appProduct));
                }
            }

            // Starts a countdown only while time remains. Cancelling the old task first keeps the
            // same counter from being lowered twice per second.
            if (dailyItemTimeLeftInSec > 0)
            {
                if (dailyItemCountdown != null)
                {
                    dailyItemCountdown.Cancel();
                }
                dailyItemCountdown = MonoSingleton<UnityTaskManager>.Instance.AddRepetableTask(DailyItemTimeCountdown, 1000);
            }

            BoardcastShopItemUpdate();
            // The game-over service receives its own array built from the same regular items.
            Singleton<ServiceGameOver>.Instance.UpdateShopItemList(shopItems.Values.ToArray());

            // Nothing is broadcast for daily items until at least one daily-sales packet has
            // filled the set.
            if (dailyShopItems.Count > 0)
            {
                BoardcastDailyItemUpdate();
            }
        }

        private bool IsShopProduct(ProductType productType)
            => productType == ProductType.CHIPS || productType == ProductType.CHEST || productType == ProductType.ITEM || productType == ProductType.PREMIUM_CURRENCY || productType == ProductType.SKIN;

        /// <summary>
        /// Runs every 1000 ms. Its return value says whether time is left: at 1 the counter drops
        /// to 0 and the method returns false.
        /// </summary>
        private bool DailyItemTimeCountdown()
        {
            dailyItemTimeLeftInSec--;

            if (OnDailyItemTimerUpdated != null)
            {
                OnDailyItemTimerUpdated(dailyItemTimeLeftInSec);
            }
            
            return dailyItemTimeLeftInSec > 0;
        }

        private void BoardcastDailyItemUpdate()
        {
            if (OnDailyItemsUpdated != null)
            {
                // Only the first three daily items, in the dictionary's enumeration order, are
                // sent to listeners.
                OnDailyItemsUpdated(dailyShopItems.Values.Take(3).ToArray());
            }
        }

        private void BoardcastShopItemUpdate()
        {
            if (OnShopItemsUpdated != null)
            {
                OnShopItemsUpdated(shopItems.Values.ToArray());
            }
        }

        /// <summary>
        /// Shared mapping for both regular and daily items; the new() constraint lets each caller
        /// choose the concrete type.
        /// </summary>
        private T CreateShopItem<T>(AppProduct appProduct) where T : ShopItem, new()
        {
            T shopItem = new T();

            // For ITEM products, ExtraVal1 carries the item id in its tens and above and the
            // rarity in its last digit. For example, 1234 gives item id 123 and rarity 4. Other
            // product types use ItemId but still take rarity from the last digit.
            int itemId = (appProduct.ProductType == ProductType.ITEM) ? (short) Mathf.FloorToInt((((float) appProduct.ExtraVal1) / 10)) : appProduct.ItemId;

            shopItem.ItemId = itemId;
            shopItem.ItemRarity = (Rarity) (appProduct.ExtraVal1 % 10);
            shopItem.ItemName = (appProduct. ProductType == ProductType.ITEM) ? FishBowl.ItemNameHelper.ToItemNameStr(itemId) : appProduct.NameForDisplay;
            shopItem.ItemPrice = appProduct.PriceValue;
            shopItem.itemType = appProduct.ProductType;
            shopItem.NewPrice = appProduct.Cost;
            shopItem.CountMod = appProduct.CountMod;
            shopItem.ItemExtraValue = appProduct.Amount;
            // The premium store and the daily premium store price in premium currency, and the
            // daily chips store prices in regular currency. Every other market is priced in real
            // money.
            shopItem.PriceCurrency = appProduct.MarketType == MarketType.PREMIUM_CURRENCY_STORE || appProduct.MarketType == MarketType.DAILY_PREMIUM_STORE ? CurrencyType.PREMIUM_CURRENCY : appProduct.MarketType == MarketType.DAILY_CHIPS_STORE ? CurrencyType.REGULAR_CURRENCY : CurrencyType.REAL_MONEY;
            shopItem.ProductId = appProduct.productId;
            shopItem.ExtraVal1 = appProduct.ExtraVal1;
            shopItem.ExtraVal2 = appProduct.ExtraVal2;
            shopItem.BestValue = appProduct.BestValue;
            shopItem.SaleId = appProduct.SaleId;
            shopItem.IsOnlyAvailOnSale = appProduct.isAvailOnSalesOnly;
            shopItem.ImageId = appProduct.ImageId;

            return shopItem;
        }

        public void SetShopListFocusTo(ShopCategoryType type)
        {
            if (OnRequestShowShopCategory != null)
            {
                OnRequestShowShopCategory(type);
            }
        }

        public ShopItem GetFishSkinShopItem(int skinId)
        {
            // Returns the first skin item with this id, or null if the current list has none.
            return shopItems.Values.FirstOrDefault(item => item.itemType == ProductType.SKIN && item.ItemId == skinId);
        }

        public void SendSuccessfulVideoAdWatchedEvent()
        {
            Server.INSTANCE.SendPacket(new CM_WATCHED_VIDEO());
            // Logs the shell gain using the configured watch-video reward amount.
            Singleton<AnalyticsService>.Instance.LogIncreaseShells(MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.WATCH_VIDEO_REWARD), BranoVex.InAppPurchase.AcquireItemSource.WATCH_VIDEO.ToString(), "DEFAULT");
        }

        [PacketListener]
        private void OnReceiveDailyhopData(SM_DAILY_SALES dailyShopData)
        {
            Debug.Log("Received daily items packetE: " + dailyShopData.dailySales.Length);
            dailyShopItems.Clear();
            foreach (DailySaleData saleData in dailyShopData.dailySales)
            {
                // Each sale is matched to the first product with the same id, so the purchase
                // service's product list must already be loaded.
                DailyShopItem dailyShopItem = CreateShopItem<DailyShopItem>(MonoSingleton<ServiceIAP>.Instance.Products.Find(p => p.productId == saleData.productId));
                dailyShopItem.AlreadyBought = saleData.alreadyBought;
                dailyShopItems[saleData.productId] = dailyShopItem;
            }

            // A newer timestamp means a new daily set. The notification is raised only if an
            // earlier timestamp was known, so the very first packet just records it.
            if (resetTimestampSecUtc < dailyShopData.resetTimestampSecUtc)
            {
                if (resetTimestampSecUtc != 0)
                {
                    EnableShopNotification(true);
                    if (OnDailyShopUpdated != null)
                    {
                        OnDailyShopUpdated();
                    }
                }

                resetTimestampSecUtc = dailyShopData.resetTimestampSecUtc;
                PlayerPrefs.SetInt(RESET_DAILY_SHOP_TIMESTAMP_IN_SEC_KEY, resetTimestampSecUtc);
            }
            else if (PlayerPrefs.GetInt(SHOP_NOTIFICATION_KEY, 0) == 1)
            {
                EnableShopNotification(true);
                if (OnDailyShopUpdated != null)
                {
                    OnDailyShopUpdated();
                }
            }

            // Seconds from the local clock to the reset time. A value of zero or below starts no
            // countdown in the refresh that follows.
            dailyItemTimeLeftInSec = (int) (DateUtil.GetDateTimeBySec(dailyShopData.resetTimestampSecUtc) - System.DateTime.Now).TotalSeconds;
            Debug.LogFormat("SM_DAILY_SALES.resetTimestampSecUtc : {0}", dailyShopData.resetTimestampSecUtc);
            // Reuses the full product refresh, so the regular list, the countdown and the daily
            // broadcast are updated together.
            OnProductsUpdated();
        }

        [PacketListener]
        private void OnPurchaseItem(SM_PURCHASE_RESULT purchaseResult)
        {
            DailyShopItem dailyShopItem;
            // Only successful results for items in the current daily set change state; all other
            // results are ignored.
            if (purchaseResult.result == PurchaseResult.SUCCESS 
                && dailyShopItems.TryGetValue(purchaseResult.productId, out dailyShopItem))
            {
                dailyShopItem.AlreadyBought = true;
                BoardcastDailyItemUpdate();
            }
        }

        public void BuyDailyShopItem(string productId)
        {
            // The item is marked as bought only later, when a successful purchase-result packet
            // arrives.
            Server.INSTANCE.SendPacket(new CM_DAILY_PURCHASE() { productId = productId });
            // Logs the coin spend at the daily item's price; the productId must be in the current
            // daily set or the indexer throws.
            Singleton<AnalyticsService>.Instance.LogDecreaseCoins((int) dailyShopItems[productId].ItemPrice, BranoVex.InAppPurchase.AcquireItemSource.DAILY_SHOP.ToString(), productId);
        }

        public void EnableShopNotification(bool flag)
        {
            // Stored as 1 or 0; the daily-sales handler reads the 1 to raise the notification
            // again.
            PlayerPrefs.SetInt(SHOP_NOTIFICATION_KEY, flag ? 1 : 0);
        }
        
    }
}
