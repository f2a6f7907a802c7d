/*
 * Shows a confirmation popup for one shop item and turns its button clicks into two events. The
 * close button and the BlackBGButton both raise OnRequestCloseEvent, and the yes button raises
 * OnRequestBuyEvent. DisplayBuySkinPopup fills in the name, price, price colour and icon from a
 * ShopItem.
 */
using BranoVex.Util;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuyDailyItemPopupView : MonoBehaviour, IView
{
    #region UI
    public Button CloseButton;
    public Button BlackBGButton;
    public Button YesButton;


    public Image itemIcon;
    public Text ItemNameText;

    public TextMeshProUGUI PriceText;
    public Color NormalPriceColor;
    public Color NotEnoughPriceColor;
    #endregion

    #region ACTION
    public event Action OnRequestCloseEvent;
    public event Action OnRequestBuyEvent;
    #endregion

    void Awake()
    {
        // Both buttons use the same handler, so a tap on the BlackBGButton counts as a close
        // request.
        CloseButton.onClick.AddListener(OnCloseClicked);
        BlackBGButton.onClick.AddListener(OnCloseClicked);
        YesButton.onClick.AddListener(OnBuyClicked);
    }

    void OnCloseClicked()
    {
        // If nothing has subscribed, the click is ignored.
        if (OnRequestCloseEvent != null)
            OnRequestCloseEvent();
    }

    void OnBuyClicked()
    {
        if (OnRequestBuyEvent != null)
            OnRequestBuyEvent();
    }

    public void DisplayBuySkinPopup(ShopItem item,bool isEnoughPrice)
    {
        BranoVex.Util.Debug.LogFormat("ItemId : {0} | FishId : {1} | SkinId : {2}", item.ItemId, item.FishId, item.SkinTypeId);
        ItemNameText.text = item.ItemName;
        PriceText.text = item.PriceString;
        PriceText.color = item.IsEnoughPrice ? NormalPriceColor : NotEnoughPriceColor;
        // The icon is looked up from ResourcesService by the item's type and ItemId.
        itemIcon.sprite = Singleton<ResourcesService>.Instance.GetShopItemIcon(item.itemType, item.ItemId);
    }
}
