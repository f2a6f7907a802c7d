/*
 * Drives one shop item widget. InitItem copies a product's id, sprites, price and name into the UI
 * and places the widget by its display order. Both the buy button and the widget's own button
 * request a consumable purchase of the stored id.
 */
using UnityEngine;
using UnityEngine.UI;
using EatMe.Scripts.Util;
using BranoVex.InAppPurchase;

public class IAPItemController : MonoBehaviour
{
	//		Inspector References / Editor set variables
	// ====================================================
	public Image Sticker;
	public Image Icon;
	public Text Description;
	public Text Price;
	public Button ButtonBuy;
	public Button ButtonSelf;
	public string ProductId;
	public sbyte DisplayOrder;

	//		Lifecycle methods
	// ====================================================
	private void Awake()
	{
		ButtonBuy.onClick.AddListener(OnRequestBuyItem);
		ButtonSelf.onClick.AddListener(OnRequestBuyItem);
	}

	//		Public API
	// ====================================================
	public void InitItem(AppProduct product)
	{
		this.ProductId = product.productId;
		this.Sticker.sprite = product.Sticker;
		this.Icon.sprite = product.Icon;
		this.Price.text = product.PriceToDisplay;
		this.Description.text = product.NameForDisplay;
		this.DisplayOrder = product.DisplayOrder;
		// Hides the sticker image when the product has no sticker sprite.
		Sticker.gameObject.SetActive(Sticker.sprite != null);
		transform.SetSiblingIndex(DisplayOrder);
	}

	public void OnRequestBuyItem()
	{
		MonoSingleton<ServiceIAP>.Instance.PurchaseConsumableProduct(ProductId);
	}
}
