/*
 * Controls the daily-shop item popup. Unlike the currency popup, ShowBuyDailyItemPopup shows this
 * view only for items that are not purchasable and sends purchasable ones to the shell purchase
 * popup. The buy button hides the popup, then buys through the shop service when the item is
 * purchasable, or reports missing funds in the item's own price currency.
 */
using EatMe.Popup;
using EatMe.Scripts.Util;
using BranoVex.InAppPurchase;
using BranoVex.Util;
using UnityEngine;

public class BuyDailyItemPopupController : PopupViewController<BuyDailyItemPopupController, BuyDailyItemPopupView>
{
    protected ShopItem Item;
    
    protected override void Awake ()
    {
        base.Awake();
        View.OnRequestBuyEvent += OnRequestBuyDailyItem;
        View.OnRequestCloseEvent += OnRequestClosePopup;        
    }   

    void OnRequestClosePopup ()
    {
        Hide ();
    }

    void OnRequestBuyDailyItem ()
    {
        Hide ();

        if (Item.IsPurchasable)
        {
            EatMe.Shop.ShopService.Instance.BuyDailyShopItem(Item.ProductId);
        } 
        else 
        {
            NotEnoughCurrencyPopupController.Instance.ShowNotEnoughPopup(Item.PriceCurrency, AcquireItemSource.NOT_ENOUGH_FOR_ITEMS);
        }
    }

    public void ShowBuyDailyItemPopup (ShopItem item, bool isEnoughPrice)
    {        
        Item = item;

        if(!Item.IsPurchasable)
        {
            View.DisplayBuySkinPopup(item, isEnoughPrice);
            Show ();
        }
        else
        {
            MonoSingleton<PopupManager>.Instance.Open<ShellPurchasePopupController>();
            PopupController<ShellPurchasePopupController>.Instance.ShowShellPurchase();
        }
    }
}
