/*
 * Fills a grid of LobbyShopItemView cells from ShopItem data and re-raises each cell's purchase
 * request as OnPurchasedEvent with its product id. RegisterEvents hooks every cell, and
 * UpdateItems passes the array to the base grid.
 */
using Facebook.Unity;
using Calleza.Enums;
using System;
using System.Linq;
using EatMe;
using EatMe.Scripts.Util;
using EatMe.Config;
using EatMe.Shop;
using EatMe.Tutorial;

public class LobbyShopItemGrid : GridView<LobbyShopItemView, ShopItem> , IGetLobbyTutorialAction
{
    public  event Action<string> OnPurchasedEvent;
    protected override void RegisterEvents(LobbyShopItemView item)
    {
        item.OnRequestPurchaseItem += OnRequestPurchased; 
    }

    private void OnRequestPurchased(string productId)
    {
        if (OnPurchasedEvent != null)
            OnPurchasedEvent(productId);
    }

    protected override void UpdateItem(LobbyShopItemView item, ShopItem data)
    {
        item.SetItem(data);
    }

    public void UpdateItems(ShopItem[] arr)
    {
        UpdateGrid(arr);
    }

    public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
    {
        // Relies on at least one cell showing a daily item that can no longer be bought, and takes
        // the tutorial action from the first such cell.
        LobbyShopItemView itemView = list.FirstOrDefault(item => item.IsItemAlreadyBought);
        return itemView.GetLobbyTutorialAction(state);
    }
}
