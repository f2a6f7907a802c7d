/*
 * Routes in-app purchase requests and relays purchase results as a singleton component. Awake
 * creates the empty Products list, adds a Google Play purchase service and re-raises its success
 * callback through OnSuccessfulPurchaseEvent. A consumable purchase is routed by the MarketType of
 * the matching entry in Products. Daily-store items are sent to the server as a daily packet,
 * other listed items outside the premium-currency store go to the platform service, and the rest
 * go to the server as a premium packet. Subclasses fill Products and call
 * BroadcastProductsUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EatMe.Scripts.Util;
using BranoVex.Network;
using BranoVex.Purchase;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;

namespace BranoVex.InAppPurchase
{
    public abstract class ServiceIAP : MonoSingleton<ServiceIAP>, IServiceIAP
    {
        public string GooglePlayPublicKey;

        public event Action OnProductsUpdated;
        public event Action<string> OnSuccessfulPurchaseEvent;

        [UnityEngine.HideInInspector]
        public List<AppProduct> Products;
        protected IMobilePurchaseService PurchaseService;

        protected abstract void OnRestorePurchaseDone();
        public abstract void SetPurchaseSource(Enum value);
        public abstract string GetPurchaseRefSource();



        protected override void Awake()
        {
            base.Awake();
            Products = new List<AppProduct>();
            InitializePurchaseService();
            // PurchaseService is only assigned by InitializePurchaseService, so subscribing before
            // that call would dereference null.
            PurchaseService.OnSuccessfulPurchase += OnSuccessfulPurchase;
        }

        protected virtual void OnSuccessfulPurchase(string productId)
        {
            if (OnSuccessfulPurchaseEvent != null)
            {
                OnSuccessfulPurchaseEvent(productId);
            }
        }

        public void PurchaseConsumableProduct(string productId, Enum shopSource)
        {
		    // The source is stored before the purchase starts, so the subclass can report it
		    // through GetPurchaseRefSource during or after the purchase.
		    SetPurchaseSource(shopSource);
            PurchaseConsumableProduct(productId);
        }

        public virtual void PurchaseConsumableProduct(String productId)
        {
            if (string.IsNullOrEmpty(productId))
            {
                Debug.LogWarning("Trying to purchase a product with empty productID");
                return;
            }

            // Null when the id is not in Products, which sends the request down the premium packet
            // path below.
            AppProduct product = Products.FirstOrDefault(p => p.productId == productId);
            if (product != null && (product.MarketType == MarketType.DAILY_CHIPS_STORE ||
                product.MarketType == MarketType.DAILY_PREMIUM_STORE))
            {
                Debug.Log("Attempting to purchase DAILY_CHIPS_STORE product: " + productId);
                Server.INSTANCE.SendPacket(new CM_DAILY_PURCHASE { productId = productId });
                return;
            }

            if (product != null && product.MarketType != MarketType.PREMIUM_CURRENCY_STORE)
            {
                Debug.Log("Attempting to purchase IAP product: " + productId);
                PurchaseService.PurchaseConsumableProduct(productId);
            }
            else
            {
                Debug.Log("Attempting to purchase store product: " + productId);
                CM_PREMIUM_PURCHASE packet = new CM_PREMIUM_PURCHASE();
                packet.productId = productId;
                Server.INSTANCE.SendPacket(packet);
            }
        }

        public void PurchaseManagedProduct(string productId)
        {
            PurchaseService.PurchaseManagedProduct(productId);
        }

        public void RestorePurchases()
        {
            PurchaseService.RestorePurchases();
            // Runs as soon as RestorePurchases returns, without waiting for any restore result
            // event.
            OnRestorePurchaseDone();
        }

        private void InitializePurchaseService()
        {
            PurchaseService = gameObject.AddComponent<GooglePlayPurchaseService>();
        }

        protected void BroadcastProductsUpdated()
        {
            if (OnProductsUpdated != null)
            {
                OnProductsUpdated();
            }
        }
    }
}
