// Stand-in for the app store's billing library (the device store's in-app purchases), which the game's store
// client (BranoVex.Purchase.GooglePlayPurchaseService) talks to. There is no store on this machine, so nothing
// is ever paid: every purchase flow ends as cancelled by the buyer, and the store owns nothing that could be
// restored. Only a test's own call to ReportPurchase makes the store report a purchase (as a store does when a
// payment completes), and that purchase is then owned until it is consumed. The stand-in holds no signing key:
// a purchase's data is plain JSON and its signature is empty.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace StoreBilling
{
	public enum BillingResponse
	{
		OK,
		USER_CANCELED,
		ITEM_NOT_OWNED
	}

	/// <summary>A purchase the store reports: owned until consumed.</summary>
	public class StorePurchase
	{
		public string OrderId;
		public string ProductId;
		public string PurchaseToken;
		public long PurchaseTime;

		/// <summary>The purchase data as the store signs it (JSON).</summary>
		public string OriginalJson;

		/// <summary>The store's signature of OriginalJson; empty here.</summary>
		public string Signature;
	}

	public static class Store
	{
		static readonly List<StorePurchase> s_Owned = new List<StorePurchase>();
		static int s_Orders;

		/// <summary>Raised for each purchase the store reports.</summary>
		public static event Action<StorePurchase> OnPurchaseUpdated;

		/// <summary>Starts the store's payment for a product. Nothing is paid: it answers USER_CANCELED.</summary>
		public static void LaunchPurchaseFlow(string productId, Action<BillingResponse> onFinished)
		{
			if (onFinished != null)
				onFinished(BillingResponse.USER_CANCELED);
		}

		/// <summary>Uses up an owned purchase, so the product can be bought again.</summary>
		public static void Consume(string purchaseToken, Action<BillingResponse> onFinished)
		{
			BillingResponse response;
			lock (s_Owned)
				response = s_Owned.RemoveAll(p => p.PurchaseToken == purchaseToken) > 0 ? BillingResponse.OK : BillingResponse.ITEM_NOT_OWNED;
			if (onFinished != null)
				onFinished(response);
		}

		/// <summary>The purchases owned and not consumed.</summary>
		public static StorePurchase[] QueryPurchases()
		{
			lock (s_Owned)
				return s_Owned.ToArray();
		}

		/// <summary>
		/// For tests only: the store reports that a payment for the product went through. The purchase is owned
		/// from then on and OnPurchaseUpdated is raised with it.
		/// </summary>
		public static StorePurchase ReportPurchase(string productId)
		{
			StorePurchase purchase = new StorePurchase();
			lock (s_Owned)
			{
				s_Orders++;
				purchase.OrderId = "STAND-IN." + s_Orders;
				purchase.ProductId = productId;
				purchase.PurchaseToken = Guid.NewGuid().ToString("N");
				purchase.PurchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				purchase.OriginalJson = JsonSerializer.Serialize(new Dictionary<string, object>
				{
					{ "orderId", purchase.OrderId },
					{ "productId", purchase.ProductId },
					{ "purchaseTime", purchase.PurchaseTime },
					{ "purchaseToken", purchase.PurchaseToken }
				});
				purchase.Signature = "";
				s_Owned.Add(purchase);
			}
			Action<StorePurchase> handler = OnPurchaseUpdated;
			if (handler != null)
				handler(purchase);
			return purchase;
		}
	}
}
