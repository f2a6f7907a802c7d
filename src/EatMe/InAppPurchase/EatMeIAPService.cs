/*
 * Extends the base IAP service with game-specific product handling. The Products list is filled
 * and updated from server purchase configuration packets, and sale packets attach or clear sale
 * data on those products; each change is followed by BroadcastProductsUpdated. After a successful
 * store purchase, the product's type decides the follow-up: ad removal, a coin success popup, or
 * currency analytics, plus a Tapjoy purchase report. Callers set purchaseSource through
 * SetPurchaseSource before buying, so analytics record where the purchase started. Entering the
 * lobby or table state pushes skin product prices into the fish collection.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using System.Linq;
using Calleza.Packets;
using EatMe.Scripts.GameData;
using BranoVex.InAppPurchase;
using BranoVex.Util;
using Calleza.Enums;
using EatMe.Analytics;
using BranoVex.Network;
using EatMe.FishCollection;
using System;
using EatMe.GameState;
using EatMe.Ads;
using EatMe.Scripts.Util;
using Facebook.Unity;
using TapjoyUnity;
using SmartLocalization;
using Debug = BranoVex.Util.Debug;

namespace EatMe.InAppPurchase
{
    public class EatMeIAPService : ServiceIAP
    {
        //		Constants
        // ====================================================
        public const string DISABLE_ADS_PRODUCT = "com.melrorix.eatme.diableads";

        //		State variables
        // ====================================================
        private AppProduct DisableAdsProduct;
        /// <summary>
        /// Defaults to the bottom bar shop and keeps whatever SetPurchaseSource last stored.
        /// Nothing in this class resets it after a purchase, so the value carries over to later
        /// purchases.
        /// </summary>
        private AcquireItemSource purchaseSource = AcquireItemSource.BOTTOM_BAR_SHOP;

        //		Lifecycle methods
        // ====================================================
        protected override void Awake()
        {
            base.Awake();

            // Holds a NO_ADS record for the ad-removal id. OnSuccessfulPurchase looks only at
            // Products, so ad removal there depends on the server configuration listing this id as
            // NO_ADS.
            DisableAdsProduct = new AppProduct(DISABLE_ADS_PRODUCT);
            DisableAdsProduct.ProductType = ProductType.NO_ADS;

            // Lets the server route packets to the PacketListener handlers below.
            Server.INSTANCE.RegisterPacketListeners(this);

            // Used to Init Purchase Config for Offer View
            Singleton<GameStateService>.Instance.OnGameStateUpdated += InitPurchaseConfig;

        }

       // IAP callbacks
        protected override void OnSuccessfulPurchase(string productId)
        {
            // Null when the id is not in Products; the source event below and the base call still
            // run in that case.
            AppProduct appProduct = Products.FirstOrDefault((AppProduct item) => item.productId == productId);

            // Report analytics enum purchase source based on AcquireItemSource
            Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent(
                            ClientAnalyticEvent.PURCHASE_REFERRAL_LOCATION,
                            purchaseSource
            ); 

            if (appProduct != null)
            {
                // NO_ADS removes ads. CHIPS shows the coin popup and logs both a coin increase and
                // a shell decrease of Amount. PREMIUM_CURRENCY only logs a shell increase. Every
                // other type logs a shell decrease.
                switch (appProduct.ProductType)
                {
                    case ProductType.NO_ADS:
                        RemoveAds();
                        break;                   
                    case ProductType.CHIPS:
                        AddCoin(appProduct.Amount);
                        Singleton<AnalyticsService>.Instance.LogIncreaseCoins(appProduct.Amount, purchaseSource.ToString(),appProduct.NameForDisplay);
                        Singleton<AnalyticsService>.Instance.LogDecreaseShells(appProduct.Amount, appProduct.ProductType.ToString(),appProduct.NameForDisplay);
                        break;
                    case ProductType.PREMIUM_CURRENCY:
                        Singleton<AnalyticsService>.Instance.LogIncreaseShells(appProduct.Amount, purchaseSource.ToString(), appProduct.NameForDisplay);
                        break;
                    default:
                        Singleton<AnalyticsService>.Instance.LogDecreaseShells(appProduct.Amount, appProduct.ProductType.ToString(),appProduct.NameForDisplay);
                        break;
                }
                ReportTapjoyEvent(appProduct);

            }            

            // Base handling runs last, after the game-specific popups and logs.
            base.OnSuccessfulPurchase(productId);
        }

        private void ReportTapjoyEvent(AppProduct product)
        {
            // Cost is divided by 100 before reporting, so a Cost of 499 is sent as 4.99.
            if (product != null)
                TapjoyUnity.Tapjoy.TrackPurchase(product.productId, product.Currency, product.Cost / 100f, null);
        }

        public override void SetPurchaseSource(Enum value)
        {
            // The argument must be a boxed AcquireItemSource; a null value throws when unboxed.
            purchaseSource = (AcquireItemSource) value;
        }

        public override void PurchaseConsumableProduct(string productId)
        {
            // The base purchase request is made first; the logging below only runs for ids present
            // in Products.
            base.PurchaseConsumableProduct(productId);

            AppProduct appProduct = Products.FirstOrDefault((AppProduct p) => p.productId == productId);
            // Premium currency packs log no shell decrease here. Other types log Amount against
            // the product id, not the display name used in OnSuccessfulPurchase.
            if((appProduct != null) &&  (appProduct.ProductType != ProductType.PREMIUM_CURRENCY))
            {
                Singleton<AnalyticsService>.Instance.LogDecreaseShells(appProduct.Amount, purchaseSource.ToString(), appProduct.productId);
            }

            if (appProduct != null)
            {
                // Passes Amount and productId to the Facebook SDK for any known product.
                FB.LogPurchase(appProduct.Amount, appProduct.productId);
            }
        }

        public override string GetPurchaseRefSource()
        {
            // Returns the enum member name, e.g. BOTTOM_BAR_SHOP before any source has been set.
            return purchaseSource.ToString();
        }

        protected override void OnRestorePurchaseDone()
        {
			PopupController<GenericPopupController>.Instance.ShowMessage(
                LanguageManager.Instance.GetTextValue("GenericPopup_RestorePurchaseTitle"),
				LanguageManager.Instance.GetTextValue("GenericPopup_RestorePurchaseMessage"),
				LanguageManager.Instance.GetTextValue("Button_Ok")
			);
            Debug.Log("Purchase restored!");
        }

        //		Private methods
        // ====================================================
        private void RemoveAds()
        {
            PopupController<GenericPopupController>.Instance.ShowMessage(
                LanguageManager.Instance.GetTextValue("Lobby_PurchaseRemoveAdsTitle"),
                LanguageManager.Instance.GetTextValue("Lobby_PurchaseRemoveAdsMessage"),
                LanguageManager.Instance.GetTextValue("Button_Ok")
            );

            // Clearing this flag is the only lasting effect of ad removal in this class; the popup
            // above is informational.
            GameDataContainer.AdsEnabled = false;
        }

        private void AddCoin(int amount)
        {
            // Only shows the success popup; no coin balance is changed in this class.
            ShowPurchaseCurrencySuccessPopup(amount, CurrencyType.COIN);
        }

        private void ShowPurchaseCurrencySuccessPopup(int amount, CurrencyType currency)
        {
            // The message format receives the amount as {0} and, as {1}, the localized currency
            // name, looked up by the enum member name, e.g. COIN.
            PopupController<GenericPopupController>.Instance.ShowMessage(
                LanguageManager.Instance.GetTextValue("IAP_PurchaseCurrencySuccessTitle"),
                string.Format(LanguageManager.Instance.GetTextValue("IAP_PurchaseCurrencySuccessMessage"), amount, LanguageManager.Instance.GetTextValue(currency.ToString()) ),
                LanguageManager.Instance.GetTextValue("Button_Ok")
            );
        }

        //		Packet handlers
        // ====================================================
        [PacketListener]
        private void OnReceivePurchaseData(SM_PURCHASES_CONFIGURATION purchaseConfig)
        {
            Debug.Log("===>SM_PURCHASES_CONFIGURATION :: ");
            // Each entry updates the product with the same id or appends a new one, so the order
            // of Products follows first arrival. A repeated id within one packet reinitializes the
            // same product.
            purchaseConfig.purchaseConfiguration.ToList().ForEach((PurchaseConfigPacketData data) =>
            {
                AppProduct appProduct = Products.FirstOrDefault((AppProduct item) => item.productId == data.productId);
                if (appProduct == null)
                {
                    appProduct = new AppProduct(data.productId);
                    Products.Add(appProduct);
                }
                appProduct.InitProduct(data); 
            });

            // Broadcasts once, after all entries are applied.
            BroadcastProductsUpdated();
        }

        [PacketListener]
        private void OnReceiveSaleData(SM_SALES_CONFIGURATION saleConfig)
        {
            Debug.Log("#sale config: " + saleConfig.sales.Count());
            foreach (SalePacketData salePacket in saleConfig.sales)
            {
                // Pack-type sales resolve to a single product through GetProductOnSale; unmatched
                // entries are logged and skipped.
                AppProduct product = GetProductOnSale(salePacket.saleType, salePacket.productId);
                if (product != null)
                {
                    product.SetSaleData(salePacket);
                }
                else
                {
                    Debug.LogWarningFormat("SM_SALES_CONFIGURATION product not found : {0}", salePacket.productId);
                }
            }
            // The broadcast happens even if no entry matched.
            BroadcastProductsUpdated();
        }


        [PacketListener]
        private void OnReceiveUnlockSale(SM_UNLOCKED_SALE unlockSale)
        {
            // Matched by product id only; the sale type in the packet is not consulted here.
            var product = Products.FirstOrDefault(p => p.productId == unlockSale.sale.productId);
            if (product != null)
            {
                product.SetSaleData(unlockSale.sale);
                BroadcastProductsUpdated();
            }
            else
            {
                Debug.LogWarningFormat("SM_UNLOCKED_SALE product not found : {0}", unlockSale.sale.productId);
            }
        }

        [PacketListener]
        private void OnReceiveRemoveSale(SM_REMOVE_SALE removeSale)
        {
            // Looks up by sale id, and only the first product carrying that id is cleared, by
            // setting its SaleId to 0.
            var product = Products.FirstOrDefault(p => p.SaleId == removeSale.saleId);
            if (product != null)
            {
                product.SaleId = 0;
                BroadcastProductsUpdated();
            }
            else
            {
                Debug.LogWarningFormat("SM_REMOVE_SALE product not found : {0}", removeSale.saleId);
            }
        }

        // Legacy code to handle secret area sale types
        private AppProduct GetProductOnSale(SaleType type, string productId = "")
        {
            // For the pack types, the last product of that type in Products order takes the sale;
            // with two CHIPS products, only the second gets it. An unknown type logs an error and
            // returns null, which the caller then logs again as not found.
            switch (type)
            {
                case SaleType.PRODUCT_ID:
                    return Products.FirstOrDefault(p => p.productId == productId);
                case SaleType.ALL_CHEST_PACKS:
                    return Products.LastOrDefault(p => p.ProductType == ProductType.CHEST);
                case SaleType.ALL_CHIPS_PACKS:
                    return Products.LastOrDefault(p => p.ProductType == ProductType.CHIPS);
                case SaleType.ALL_GOLD_PACKS:
                    return Products.LastOrDefault(p => p.ProductType == ProductType.PREMIUM_CURRENCY);
                case SaleType.ALL_SKIN_PACKS:
                    return Products.LastOrDefault(p => p.ProductType == ProductType.SKIN);
                default:
                    Debug.LogError("SaleType:"+type+" not valid");
                    return null;
            }
        }

        // Used to Init Purchase Config for Offer View
        private void InitPurchaseConfig(Calleza.Enums.GameState state)
        {
            // Other game states leave the products untouched.
            if (state == Calleza.Enums.GameState.LOBBY || state == Calleza.Enums.GameState.TABLE)
            {
                Products.ForEach(product =>
                {
                    if (product.ProductType == ProductType.SKIN)
                        {
                         // ExtraVal1 carries the fish id and ExtraVal2 the skin id. The fish id is
                         // narrowed to sbyte, so values above 127 wrap; for example, 200 becomes
                         // -56.
                         short fishId = product.ExtraVal1;
                         short skinId = product.ExtraVal2;
                         Singleton<FishCollectionService>.Instance.UpdateFishSkinInfo((sbyte) fishId, skinId, (long) product.Cost);
                    }
                    // Called inside the per-product callback, so it runs once for every product in
                    // the list, whether it is a skin or not.
                    BroadcastProductsUpdated();
                });
            }
        }
        
    }
}
