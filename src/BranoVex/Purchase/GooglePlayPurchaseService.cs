using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using StoreBilling;
using Debug = BranoVex.Util.Debug;

namespace BranoVex.Purchase
{
    /// <summary>
    /// Store client for the device's app store. A purchase the store reports is sent to the game
    /// server for verification (CM_GOOGLE_APP_PURCHASE); OnSuccessfulPurchase is raised only when
    /// the server answers SUCCESS for it, and a consumable is consumed at the store only then.
    /// A cancelled or failed store payment grants nothing and sends nothing.
    /// </summary>
    public class GooglePlayPurchaseService : MonoBehaviour, IMobilePurchaseService
    {
        public event Action<string> OnSuccessfulPurchase;

        /// <summary>
        /// Store purchases sent to the server and not answered yet, oldest first.
        /// </summary>
        private readonly List<StorePurchase> purchasesToVerify = new List<StorePurchase>();
        /// <summary>
        /// Products bought as managed (owned for good), which are never consumed.
        /// </summary>
        private readonly HashSet<string> managedProductIds = new HashSet<string>();

        #region Lifecycle
        private void Awake()
        {
            Store.OnPurchaseUpdated += OnStorePurchase;
            Server.INSTANCE.RegisterPacketListeners(this);
        }

        private void OnDestroy()
        {
            Store.OnPurchaseUpdated -= OnStorePurchase;
            Server.INSTANCE.UnregisterPacketListeners(this);
        }
        #endregion

        #region IMobilePurchaseService
        public void PurchaseManagedProduct(string productId)
        {
            managedProductIds.Add(productId);
            Store.LaunchPurchaseFlow(productId, response => OnPurchaseFlowFinished(productId, response));
        }

        public void PurchaseConsumableProduct(string productId)
        {
            Store.LaunchPurchaseFlow(productId, response => OnPurchaseFlowFinished(productId, response));
        }

        /// <summary>
        /// Owned purchases that were never verified go to the server again.
        /// </summary>
        public void RestorePurchases()
        {
            foreach (StorePurchase purchase in Store.QueryPurchases())
            {
                if (!purchasesToVerify.Any(p => p.PurchaseToken == purchase.PurchaseToken))
                {
                    SendForVerification(purchase);
                }
            }
        }
        #endregion

        #region Store
        private void OnPurchaseFlowFinished(string productId, BillingResponse response)
        {
            // The purchase itself arrives through OnStorePurchase; a flow that ends otherwise
            // leaves nothing to verify.
            if (response != BillingResponse.OK)
            {
                Debug.LogWarningFormat("Store purchase of {0} not completed: {1}", productId, response);
            }
        }

        private void OnStorePurchase(StorePurchase purchase)
        {
            SendForVerification(purchase);
        }

        private void SendForVerification(StorePurchase purchase)
        {
            Debug.LogFormat("Verifying store purchase {0} ({1})", purchase.ProductId, purchase.OrderId);
            purchasesToVerify.Add(purchase);
            Server.INSTANCE.SendPacket(new CM_GOOGLE_APP_PURCHASE
            {
                signedData = purchase.OriginalJson,
                reciptData = purchase.Signature
            });
        }
        #endregion

        #region Packet handlers
        /// <summary>
        /// The server also answers daily and premium-currency purchases with this packet; only a
        /// result for a store purchase waiting here is taken.
        /// </summary>
        [PacketListener]
        private void OnPurchaseResult(SM_PURCHASE_RESULT purchaseResult)
        {
            StorePurchase purchase = purchasesToVerify.FirstOrDefault(p => p.OrderId == purchaseResult.transactionId)
                ?? purchasesToVerify.FirstOrDefault(p => p.ProductId == purchaseResult.productId);
            if (purchase == null)
            {
                return;
            }
            purchasesToVerify.Remove(purchase);

            if (purchaseResult.result != PurchaseResult.SUCCESS)
            {
                Debug.LogWarningFormat("Store purchase {0} refused by the server: {1}", purchase.ProductId, purchaseResult.result);
                return;
            }

            if (!managedProductIds.Contains(purchase.ProductId))
            {
                Store.Consume(purchase.PurchaseToken, null);
            }

            if (OnSuccessfulPurchase != null)
            {
                OnSuccessfulPurchase(purchase.ProductId);
            }
        }
        #endregion
    }
}
