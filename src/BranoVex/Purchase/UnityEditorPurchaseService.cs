using System;
using UnityEngine;
using BranoVex.Util;
using Debug = BranoVex.Util.Debug;

namespace BranoVex.Purchase
{
    /// <summary>
    /// This simple purchase service mimics the interface of a standard mobile IAP
    /// service. It only logs the requested purchases. It
    /// does absolutely no validation of the user's purchase. It is to be used 
    /// within the unity editor.
    /// </summary>
    public class UnityEditorPurchaseService : MonoBehaviour, IMobilePurchaseService
    {
        /// <summary>
        /// Declared for the interface but never raised here, so listeners never hear of a purchase
        /// made in the editor.
        /// </summary>
        public event Action<string> OnSuccessfulPurchase;

        /// <summary>
        /// The purchase simulator only supports purchasing managed,
        /// which more or less mimics the google play interface.
        /// </summary>
        public void PurchaseManagedProduct(string productId)
        {
            // The product id is joined straight after the text with no separator.
            Debug.Log("Purchasing managed product!" + productId);
        }

        /// <summary>
        /// Only logs a warning and completes nothing.
        /// </summary>
        public void PurchaseConsumableProduct(string productId)
        {
            Debug.LogWarning("Purchasing product: " + productId + " not allowed in the editor");
        }

        public void RestorePurchases()
        {
            Debug.LogWarning("Restoring purchases not allowed in editor");
        }
    }
}
