/*
 * Controls the currency purchase popup for one ShopItem at a time. ShowBuyCurrencyPopup stores the
 * item and either shows this view or, for an item that is not purchasable, opens the shell
 * purchase popup instead. The buy button hides the popup and routes to an in-app purchase, to a
 * not-enough-diamonds popup for chips, or to a log line. A matching successful purchase event
 * hides the popup and clears the item.
 */
using System;
using EatMe.Popup;
using EatMe.Scripts.Util;
using BranoVex.InAppPurchase;
using BranoVex.Util;
using UnityEngine;
using Debug = BranoVex.Util.Debug;

public class BuyCurrencyPopupController : PopupViewController<BuyCurrencyPopupController, BuyCurrencyPopupView>
{
    protected ShopItem Item;

    protected override void Awake ()
    {
        base.Awake ();

        View.OnRequestBuyItemEvent += OnRequestBuyItem;
        View.OnRequestClosePopupEvent += OnRequestClosePopup;
        MonoSingleton<ServiceIAP>.Instance.OnSuccessfulPurchaseEvent += OnSuccessfulPurchaseEvent;
    }

    void OnSuccessfulPurchaseEvent (string productId)
    {       
        // Purchases of other products are ignored; the id check keeps an unrelated purchase from
        // closing this popup.
        if (Item != null && Item.ProductId.CompareTo(productId) == 0)
        {
            Hide();
            Item = null;
        }
    }

    void OnRequestClosePopup ()
    {
        Hide ();
    }

    void OnRequestBuyItem ()
    {
        Hide ();

        if (Item.IsPurchasable)
        {
            ServiceIAP.Instance.PurchaseConsumableProduct(Item.ProductId);
        }
        else if (Item.itemType == Calleza.Enums.ProductType.CHIPS)
        {
            PopupController<NotEnoughCurrencyPopupController>.Instance.ShowNotEnoughPopup(CurrencyType.DIAMOND, AcquireItemSource.NOT_ENOUGH_FOR_COIN_PACKS);
        }
        else 
        {            
            Debug.LogFormat("=== BuyCurrencyPopupController RequestBuyItem that CanNotBuy : {0}", Item.ProductId);
        }

    }

    public void ShowBuyCurrencyPopup (ShopItem item) 
    {
        Item = item;

        if(Item.IsPurchasable)
        {       
            View.DisplayItem(item);
            Show ();
        }
        else
        {
            MonoSingleton<PopupManager>.Instance.Open<ShellPurchasePopupController>();
            PopupController<ShellPurchasePopupController>.Instance.ShowShellPurchase();
        }
    }
}
