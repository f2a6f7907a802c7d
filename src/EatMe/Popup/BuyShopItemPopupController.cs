/*
 * Controls the fish-bowl purchase popup. Showing it first checks premium currency: if the player
 * has enough, it fills the view from the bowl template and shows it, otherwise it opens the shell
 * purchase popup instead. While shown it listens to the view's close and buy events, and both
 * handlers hide the popup and unsubscribe. Buying starts a consumable IAP purchase for the product
 * id stored at show time.
 */
using Calleza.Packets;
using EatMe.FishBowl;
using EatMe.FishCollection;
using EatMe.GameData;
using BranoVex.InAppPurchase;
using BranoVex.Util;
using EatMe.Scripts.Util;
using UnityEngine;

namespace EatMe.Popup
{
    public class BuyShopItemPopupController : PopupViewController
    <BuyShopItemPopupController, BuyShopItemPopupView>
    {
        #region Fields
        /// <summary>
        /// Both fields are set by ShowBuyPremiumShopItem and read later by OnRequestBuyItem.
        /// </summary>
        private string productId;
        private bool purchasable;
        #endregion


        #region Public API
        public void ShowBuyPremiumShopItem(string productId, int templateId, int cost)
        {
            this.productId = productId;
            purchasable = Singleton<PlayerGameDataService>.Instance.EnoughPremiumCurrency(cost);

            if (purchasable)
            {
                // Removing the handlers before adding them keeps exactly one subscription each,
                // even if the popup is shown again without being closed.
                RemoveClickListeners();
                AddClickListeners();

                var template = Singleton<FishBowlService>.Instance.GetFishBowlTemplate(templateId);

                View.SetupViewForPurchaseShopItem(template, cost, purchasable);

                Show();
            }
            else
            {
                // When the player can't afford it, the bowl popup is not shown at all.
                PopupManager.Instance.Open<ShellPurchasePopupController>();
                ShellPurchasePopupController.Instance.ShowShellPurchase();
            }
        }
        #endregion



        #region Private
        private void OnRequestClosePopup()
        {
            RemoveClickListeners();
            Hide();
        }

        private void OnRequestBuyItem()
        {
            // The popup hides first, then stops listening, so a second tap can't buy twice.
            Hide();
            RemoveClickListeners();

            if (purchasable)
            {
                MonoSingleton<ServiceIAP>.Instance.PurchaseConsumableProduct(productId);
            }
            else
            {
                PopupController<NotEnoughCurrencyPopupController>.Instance.ShowNotEnoughPopup(CurrencyType.DIAMOND, AcquireItemSource.NOT_ENOUGH_FOR_FISH_TANKS);
            }
        }

        private void RemoveClickListeners()
        {
            View.OnRequestClose -= OnRequestClosePopup;
            View.OnRequestBuyItem -= OnRequestBuyItem;
        }

        private void AddClickListeners()
        {
            View.OnRequestClose += OnRequestClosePopup;
            View.OnRequestBuyItem += OnRequestBuyItem;
        }
        #endregion
    }
}
