/*
 * Base for shop slot views. SetItem stores the item, Awake caches the RectTransform, and
 * BoardcastPurchaseItem raises OnRequestPurchaseItem for the controller to route. Subclasses that
 * override Awake call base.Awake first so rectTransform is ready.
 */
using UnityEngine;
using Calleza.Enums;
using BranoVex.Util;
using EatMe.Util;
using EatMe.Tutorial;

using EatMe.FishCollection;


namespace EatMe.Shop
{
    public class ShopItemViewBase : BasicView, IShopItemView, IGetLobbyTutorialAction
    {
        public event System.Action<string> OnRequestPurchaseItem;

        protected ShopItem Item;
        protected RectTransform rectTransform;

        public string ProductId
        {
            // Returns an empty string until SetItem has given a non-null item.
            get { return Item != null ? Item.ProductId : string.Empty; }
        }

        /// <summary>
        /// Reads the RectTransform cached in Awake, so it is usable only after Awake has run.
        /// </summary>
        public float AnchoredPosY { get { return rectTransform.anchoredPosition.y; } }

        /// <summary>
        /// Indexed by ItemId - 1, e.g. ItemId 1 gives COMMON and ItemId 5 gives GIANT_TANK.
        /// </summary>
        protected static readonly Calleza.Enums.FishBowlRarity[] raritiess = {
            Calleza.Enums.FishBowlRarity.COMMON,
            Calleza.Enums.FishBowlRarity.UNCOMMON,
            Calleza.Enums.FishBowlRarity.RARE,
            Calleza.Enums.FishBowlRarity.EPIC,
            Calleza.Enums.FishBowlRarity.GIANT_TANK,
            Calleza.Enums.FishBowlRarity.MAGICAL_TANK,
            Calleza.Enums.FishBowlRarity.SUPER_MAGICAL_TANK
        };

        protected virtual void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
        }

        public virtual void SetItem(ShopItem item)
        {
            Item = item;
        }

        public virtual LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            return null;
        }

        public virtual bool IsItemAlreadyBought
        {
            get
            {
                // Only daily items can count as bought: one counts as bought when CanBuy is false.
                return (Item is DailyShopItem) && !Item.CanBuy();
            }
        }

        protected void BoardcastPurchaseItem(string productId)
        {
            if (OnRequestPurchaseItem != null)
            {
                OnRequestPurchaseItem(productId);
            }
        }

        protected Calleza.Enums.FishBowlRarity GetFishBowlRarityByItemId(int ItemId)
        {
            int tempIndex = ItemId - 1;
            // Ids outside 1..7, such as 0 or 8, log a warning and fall back to COMMON.
            if (tempIndex >= 0 && tempIndex < raritiess.Length)
            {
                return raritiess[tempIndex];
            }
            UnityEngine.Debug.LogWarningFormat("== Convert ItemId({0}) to FishBowlRarity Failed. Retuen Common insted", ItemId);
            return raritiess[0];
        }
    }
}//namespace EatMe.Shop
