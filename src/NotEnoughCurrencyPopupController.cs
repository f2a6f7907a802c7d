/*
 * Popup telling the player they don't have enough of a currency. ShowNotEnoughPopup fills
 * localized title and message templates with the currency's localized name, remembers the
 * currency, shows the popup and records the purchase source with the IAP service. If the shop is
 * supported, the shop button switches the lobby to the shop page focused on coins or shells, then
 * hides; otherwise it only hides.
 */
using EatMe.Scripts.Util;
using EatMe.Shop;
using EatMe.UI.Lobby_2_0;
using Calleza.Enums;
using BranoVex.InAppPurchase;
using BranoVex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughCurrencyPopupController : PopupController<NotEnoughCurrencyPopupController>
{
    public Text Title;
    public Text Messenge;
    public Text ShopButtonText;
    public Button ButtonShop;
    public Button ButtonClose;


    private const string TitleFormat = "NotEnoughTitle";
    private const string MsgFormat = "NotEnoughMsg";

    private CurrencyType currency;

    protected override void Awake()
    {
        base.Awake();
        
        ButtonShop.onClick.AddListener(OnShopClicked);
        ButtonClose.onClick.AddListener(Hide);
        
        // The label is set once in Awake: the "Shop" key when the shop is supported, otherwise
        // "Default_Ok", matching what OnShopClicked will do.
        ShopButtonText.text = LanguageManager.Instance.GetTextValue(ShopService.IsShopSupported ? "Shop" : "Default_Ok");
    }

    private void OnShopClicked()
    {
        if (ShopService.IsShopSupported)
        {
            Singleton<LobbyController>.Instance.ChangePageFromOutside(PageType.SHOP);
	        // Any currency other than COIN focuses the SHELL category.
	        Singleton<ShopService>.Instance.SetShopListFocusTo( currency == CurrencyType.COIN ? ShopCategoryType.COINS : ShopCategoryType.SHELL);
        }
        Hide();
    }

    public void ShowNotEnoughPopup(CurrencyType currency, AcquireItemSource source)
    {
        this.currency = currency;
        // The currency's enum name is its own localization key, and the localized name fills the
        // template's placeholder.
        Title.text = string.Format(LanguageManager.Instance.GetTextValue(TitleFormat), LanguageManager.Instance.GetTextValue(currency.ToString()));
        Messenge.text = string.Format(LanguageManager.Instance.GetTextValue(MsgFormat), LanguageManager.Instance.GetTextValue(currency.ToString()));

        Show();
        MonoSingleton<ServiceIAP>.Instance.SetPurchaseSource(source);
    }
    
}
