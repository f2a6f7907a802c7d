/*
 * In-app purchase service buying managed or consumable products by store product id.
 */
namespace BranoVex.InAppPurchase
{
    public interface IServiceIAP
    {
        void PurchaseManagedProduct(string productId);
        void PurchaseConsumableProduct(string productId);
    }
}
