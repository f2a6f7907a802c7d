/*
 * Shows one shop item in a purchase popup and turns its button clicks into events for another
 * object to handle. Awake attaches the close button, the background button and the buy button to
 * the close and buy events. DisplayItem fills in the name, amount, price and icon. It stores the
 * item first, because the amount and price steps read that stored item rather than relying only on
 * their arguments.
 */
using System;
using Calleza.Enums;
using BranoVex.Util;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// View for popup to buy currency
/// </summary>
public class BuyCurrencyPopupView : MonoBehaviour, IView
{
    public Button CloseButton;
    public Button BlackBGButton;
    public Button BuyButton;

    public Image ItemIcon;
    public Text ItemName;
    public TextMeshProUGUI ItemValue;
    public TextMeshProUGUI ItemPrice;

    public Color priceNormalColor;
    public Color priceNotEnoughColor;

    protected ShopItem Item;
    public event Action OnRequestClosePopupEvent;
    public event Action OnRequestBuyItemEvent;

    private void Awake()
    {
        CloseButton.onClick.AddListener(OnCloseClicked);
        // Clicking the dark background acts like the close button and raises the same close event.
        BlackBGButton.onClick.AddListener(OnCloseClicked);
        BuyButton.onClick.AddListener(OnRequestBuyItem);
        
    }

    private void OnCloseClicked()
    {
        if (OnRequestClosePopupEvent != null)
            OnRequestClosePopupEvent();
    }

    private void OnRequestBuyItem()
    {
        if (OnRequestBuyItemEvent != null)
            OnRequestBuyItemEvent();
    }

    public void DisplayItem(ShopItem item)
    {
        // Item must be assigned before the setters run, since SetAmount reads Item.itemType and
        // SetPrice reads Item.PriceString.
        Item = item;
        SetItemName(item.ItemName);
        SetAmount(item.ItemExtraValue);
        SetPrice(item.NewPrice, item.PriceCurrency, item.CanBuy());
        SetIcon(Singleton<ResourcesService>.Instance.GetShopItemIcon(item.itemType, item.ItemId));
    }

    private void SetIcon(Sprite sprite)
    {
        ItemIcon.sprite = sprite;
    }

    private void SetItemName(string name)
    {
        ItemName.text = name;
    }

    private void SetAmount(int amount)
    {
        // Chips use sprite index 0 and premium currency uses index 1 of the TextMeshPro sprite
        // asset, so 500 chips shows as "500<sprite=0>". Any other product type shows no amount.
        if (Item.itemType == ProductType.CHIPS)
            ItemValue.text = string.Format("{0}<sprite=0>", amount);
        else if (Item.itemType == ProductType.PREMIUM_CURRENCY)
            ItemValue.text = string.Format("{0}<sprite=1>", amount);
        else
            ItemValue.text = string.Empty;
    }

    private void SetPrice(float price, CurrencyType currency, bool isEnoughPrice)
    {
        // The shown text comes from Item.PriceString, not from the price argument.
        ItemPrice.text = Item.PriceString;
        // Real-money prices are always white. For other currencies the color follows
        // item.CanBuy(), which DisplayItem passes in as isEnoughPrice.
        ItemPrice.color = currency == CurrencyType.REAL_MONEY ? Color.white : 
            isEnoughPrice ? priceNormalColor : priceNotEnoughColor;
    }
}
