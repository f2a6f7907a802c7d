/*
 * Shows the shell purchase header, the player's shell count and a grid of premium-currency items,
 * and forwards purchase and close clicks as events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Calleza.Enums;
using EatMe.GameData;
using EatMe.Shop;
using TMPro;
using System.Collections.Generic;
using System.Linq;
using BranoVex.Util;

public class ShellPurchasePopupView : MonoBehaviour, IView 
{
	public Text Header;
	public EatMe.Shop.LobbyShopItemGrid SeaShellsGrid;
	public Button CloseButton;
    public TextMeshProUGUI DiamondValue;

	public event Action<string> OnRequestPurchaseItem;
	public event Action OnCloseClickedEvent;

	private void Awake()
	{
		Header.text = SmartLocalization.LanguageManager.Instance.GetTextValue("ShellPurchase_Header");
		CloseButton.onClick.AddListener(OnRequestClosePopup);
		SeaShellsGrid.OnPurchasedEvent += OnRequestPurchase;
        Refresh();
	}

	void OnRequestClosePopup()
	{
		if (OnCloseClickedEvent != null)
			OnCloseClickedEvent();
	}

	void OnRequestPurchase(string productId)
	{
		if (OnRequestPurchaseItem != null)
			OnRequestPurchaseItem(productId);
	}

	public void UpdateItems(ShopItem[] items)
	{
		// Only PREMIUM_CURRENCY items reach the grid; any other items in the array are dropped.
		List<ShopItem> premiumShopItemList = items.Where (item => item.itemType == ProductType.PREMIUM_CURRENCY).ToList ();	
		SeaShellsGrid.UpdateItems(premiumShopItemList.ToArray());
	}

    public void Refresh()
    {
        // Called at Awake and whenever premium currency changes; the "0" format prints the count
        // without decimal places.
        DiamondValue.text = Singleton<PlayerGameDataService>.Instance.GetShellCount().ToString("0");
    }
}
