/*
 * Extends the base category section with a localized "purchase to remove ads" line. The text is
 * set once, after base setup, and ShowPurchaseToRemoveAdsText only toggles its object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Shop
{
    public class ShopCategoryShellView : ShopCategoryViewBase
    {
        public GameObject purchaseToRemoveAdsObj;
        public Text purchaseToRemoveAds;

        private const string PURCHASE_ANY_PACKS_REMOVE_ADS = "ShopListTitle_PurchaseRemoveAds";

        protected override void Awake()
        {
            base.Awake();
            purchaseToRemoveAds.text = GetLocalization(PURCHASE_ANY_PACKS_REMOVE_ADS);
        }
        
        public void ShowPurchaseToRemoveAdsText(bool show)
        {
            purchaseToRemoveAdsObj.SetActive(show);
        }
    }
}
