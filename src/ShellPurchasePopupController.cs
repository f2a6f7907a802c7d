/*
 * Lists premium-currency items taken from ServiceGameOver and starts a purchase when one is
 * picked. It closes on the close button, or when the in-app purchase it started reports success.
 */
using BranoVex.Util;
using BranoVex.Network;
using EatMe.GameData;
using EatMe.Scripts.Util;
using System.Linq;

public class ShellPurchasePopupController : PopupViewController<ShellPurchasePopupController, ShellPurchasePopupView>
{
	private ShopItem[] shopItems;
	/// <summary>
	/// Product id of the purchase started from this popup; an empty value means none is pending.
	/// </summary>
	private string purchasingProductId = string.Empty;
    
	protected override void Awake()
	{
		base.Awake();
        
        View.OnCloseClickedEvent += OnRequestClosePopup;
		View.OnRequestPurchaseItem += OnPurhaseItem;
        Singleton<PlayerGameDataService>.Instance.OnPlayerPremiumCurrencyUpdated += View.Refresh;
        MonoSingleton<BranoVex.InAppPurchase.ServiceIAP>.Instance.OnSuccessfulPurchaseEvent += OnSuccessfulPurchaseEvent;
	}
    
    private void OnSuccessfulPurchaseEvent (string productId) {
		// A success for any other product leaves the popup open.
		if (!string.IsNullOrEmpty(purchasingProductId) && purchasingProductId.CompareTo(productId) == 0) {
			Hide();
		}
	}

	void OnRequestClosePopup()
	{
		Hide();
	}

	public override void Hide()
	{
		purchasingProductId = string.Empty;
		base.Hide();
	}

	void OnPurhaseItem(string productId)
	{
		purchasingProductId = productId;

        // First throws if no product has this id. A currency product opens the buy-currency popup
        // instead of purchasing directly, possibly with a null shop item.
        var product = MonoSingleton<BranoVex.InAppPurchase.ServiceIAP>.Instance.Products.First(p => p.productId == productId);
		if (product.ProductType == Calleza.Enums.ProductType.PREMIUM_CURRENCY)
		{
			var shopItem = shopItems.FirstOrDefault(item => item.ProductId == productId);
			PopupController<BuyCurrencyPopupController>.Instance.ShowBuyCurrencyPopup(shopItem);
		}
		else
		{
			MonoSingleton<BranoVex.InAppPurchase.ServiceIAP>.Instance.PurchaseConsumableProduct(productId);
		}
	}

	public void ShowShellPurchase()
	{
		shopItems = Singleton<EatMe.GameOver.ServiceGameOver>.Instance.ShopItems;

		View.UpdateItems(shopItems);

		Show();
	}
}
