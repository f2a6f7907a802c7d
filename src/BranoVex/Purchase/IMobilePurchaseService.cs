using System;

namespace BranoVex.Purchase
{
    /// <summary>
    /// A platform store client. OnSuccessfulPurchase carries the product id of a purchase that is
    /// complete; the service raises it only once the purchase is confirmed, never on a request.
    /// </summary>
    public interface IMobilePurchaseService
    {
        event Action<string> OnSuccessfulPurchase;

        void PurchaseManagedProduct(string productId);
        void PurchaseConsumableProduct(string productId);
        void RestorePurchases();
    }
}
