/*
 * Base for one shop category section. It wraps a LobbyShopItemGrid, forwards the grid's purchase
 * and update-complete events outward, and sets its own localized title. UpdateItems hides the
 * whole section when given an empty array. The vertical layout stays off from Awake until the grid
 * reports an update as complete.
 */
using UnityEngine;
using EatMe.Util;
using System;
using UnityEngine.UI;
using EatMe.Tutorial;

namespace EatMe.Shop
{
    public class ShopCategoryViewBase : BasicView
    {
        public ShopCategoryType categoryType;
        public LobbyShopItemGrid gridView;

        public Text titleText;
        public VerticalLayoutGroup verticalLayout;

        protected RectTransform rectTransform;

        public RectTransform RectTransform
        {
            get
            {
                // Awake also assigns this field, so the getter only fetches the component when it
                // is read before Awake.
                if (rectTransform == null)
                {
                    rectTransform = GetComponent<RectTransform>();
                }
                return rectTransform;
            }
        }

        public float GridAnchoredPositionY
        {
            get
            {
                return gridView.AnchoredPosY;
            }
        }

        public event Action<string> OnPurchasedEvent;
        public event Action OnUpdateCompletedEvent;

        protected virtual void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            // The layout is re-enabled in OnUpdateItemComplated; nothing in this class turns it
            // off again.
            verticalLayout.enabled = false;
            gridView.OnPurchasedEvent += OnPurchased;
            gridView.OnUpdateCompleted += OnUpdateItemComplated;
        }

        protected virtual void OnUpdateItemComplated()
        {
            verticalLayout.enabled = true;
            if (OnUpdateCompletedEvent != null)
            {
                OnUpdateCompletedEvent();
            }
        }

        protected virtual void OnPurchased(string productId)
        {
            if (OnPurchasedEvent != null)
            {
                OnPurchasedEvent(productId);
            }
        }

        public ShopItemViewBase GetViewByData(ShopItem item)
        {
            return gridView.GetViewByData(item);
        }

        public void SetCategoryTitle(string key)
        {
            titleText.text = GetLocalization(key);
        }

        public void SetCategoryTitle(string key, object val)
        {
            // The localized text is used as a format string. For example, a text of "Day {0}" with
            // val 3 gives "Day 3".
            titleText.text = string.Format(GetLocalization(key), val);
        }

        public void UpdateItems(ShopItem[] arr)
        {
            // An empty array deactivates this section, but the grid is still updated with it.
            gameObject.SetActive(arr.Length > 0);
            gridView.UpdateItems(arr);
        }

        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            return gridView.GetLobbyTutorialAction(state);
        }
    }
}
