/*
 * Drives one category tile. SetCategory stores the product type, shows a sprite icon (or a
 * fish-bowl image for chests), sets the localized title, and shows the remove-ads badge only for
 * premium currency. A click reports the stored type.
 */
using EatMe.FishBowl;
using EatMe.Util;
using Calleza.Enums;
using BranoVex.Util;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Shop
{
    public class ShopCategoryItemView : BasicView
    {
        public event Action<ProductType> OnClickedEvent;

        public Image Icon;
        public FishBowlImageView fishBowlView;
        public Text categoryText;
        public Button button;

        public CanvasGroup removeAdsView;
        public Text removeAdsText;

        private const string CATEGORY_NAME_KEY_FORMAT = "ShopListTitle_{0}";
        private ProductType categoryType;


        private void Awake()
        {
            button.onClick.AddListener(OnClicked);
            // The bowl image is fixed to GIANT_TANK once here, whichever category the tile later
            // shows.
            fishBowlView.UpdateImage(FishBowlRarity.GIANT_TANK);
            removeAdsText.text = GetLocalization("ShopListTitle_RemoveAds");
        }

        private void OnClicked()
        {
            if (OnClickedEvent != null)
            {
                OnClickedEvent(categoryType);
            }
        }

        public void SetCategory(ProductType product)
        {
            this.categoryType = product;
            Icon.enabled = product != ProductType.CHEST;
            // The icon lookup uses item id 2 for ITEM and 4 for every other type.
            Icon.sprite = ResourcesService.Instance.GetShopItemIcon(product, product == ProductType.ITEM ? 2 : 4);
            fishBowlView.gameObject.SetActive(product == ProductType.CHEST);
            // The key is built from the enum name. For example, CHEST gives "ShopListTitle_CHEST".
            categoryText.text = GetLocalization(string.Format(CATEGORY_NAME_KEY_FORMAT, product));
            SetCanvasGroupActive(removeAdsView, product == ProductType.PREMIUM_CURRENCY);
        }
    }
}
