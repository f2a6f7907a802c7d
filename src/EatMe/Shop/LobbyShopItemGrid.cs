/*
 * A grid of shop item views built on GridView. It forwards any item view's purchase request as
 * OnPurchasedEvent with the product id, and raises OnUpdateCompleted after each grid update. It
 * also exposes the grid's anchored Y, finds a view by product id, and gives the lobby tutorial an
 * action.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Calleza.Enums;
using BranoVex.Util;

namespace EatMe.Shop
{
    public class LobbyShopItemGrid : GridView<ShopItemViewBase, ShopItem>, EatMe.Tutorial.IGetLobbyTutorialAction
    {
        public event Action<string> OnPurchasedEvent;
        public event Action OnUpdateCompleted;
        protected RectTransform rectTransform;
        /// <summary>
        /// Reads the RectTransform cached in Awake, so it is valid only after Awake.
        /// </summary>
        public float AnchoredPosY { get { return rectTransform.anchoredPosition.y; } }

        protected override void Awake()
        {
            base.Awake();
            // The transform comes from the base class's grid object, not from this component.
            rectTransform = grid.GetComponent<RectTransform>();
        }

        protected override void RegisterEvents(ShopItemViewBase item)
        {
            item.OnRequestPurchaseItem += OnRequestPurchased;
        }

        void OnRequestPurchased(string productId)
        {
            if (OnPurchasedEvent != null)
                OnPurchasedEvent(productId);
        }

        protected override void UpdateItem(ShopItemViewBase item, ShopItem data)
        {
            item.SetItem(data);
        }

        public ShopItemViewBase GetViewByData(ShopItem data)
        {
            // Matches views whose ProductId compares equal with CompareTo, and returns null when
            // none match.
            return list.FirstOrDefault(item => { return item.ProductId.CompareTo(data.ProductId) == 0; });
        }

        public void UpdateItems(ShopItem[] arr)
        {
            UpdateGrid(arr);
        }

        public EatMe.Tutorial.LobbyTutorialAction GetLobbyTutorialAction(EatMe.Tutorial.LobbyTutorialState state)
        {
            // Delegates to the first view whose IsItemAlreadyBought is true.
            var freeBtn = list.FirstOrDefault(item => item.IsItemAlreadyBought);
            return freeBtn.GetLobbyTutorialAction(state);
        }

        protected override void OnUpdateGridCompleted()
        {
            // The base handling runs before listeners are told the update finished.
            base.OnUpdateGridCompleted();
            if (OnUpdateCompleted != null)
                OnUpdateCompleted();
        }
    }
}
