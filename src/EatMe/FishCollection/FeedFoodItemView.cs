/*
 * FeedFoodItem tracks how many units of one owned item are queued for feeding and raises
 * OnRequestUpdateView whenever that changes. FeedFoodItemView binds to one such item, redraws when
 * the item raises the event, and hides itself once no unqueued units remain. A click raises
 * OnRequestFeedItem with the item's template id, but only while some units are still unqueued. The
 * view also supplies the forced-click tutorial step for feeding.
 */
using EatMe.GameData;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using BranoVex.Util;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.FishCollection
{
    public class FeedFoodItem
    {
        public readonly ItemInfo itemInfo;
        public FeedFoodItem(ItemInfo itemInfo)
        {
            this.itemInfo = itemInfo;
        }

        public event System.Action OnRequestUpdateView;

        /// <summary>
        /// Owned stock minus queued units; with 5 owned and 2 pending, the slot shows 3.
        /// </summary>
        public int DisplayAmount { get { return itemInfo.Amount - PendingFeedItemAmount; } }
        public int PendingFeedItemAmount { get; private set; }
        /// <summary>
        /// Rank points the queued units would give; 2 pending at 30 points each gives 60.
        /// </summary>
        public int PendingFeedRankPoints { get { return PendingFeedItemAmount * itemInfo.RankPoints; } }



        private void BoardcastUpdateEvent()
        {
            if (null != OnRequestUpdateView)
            {
                OnRequestUpdateView();
            }
        }

        public void IncreaseFeedFood()
        {
            // The count is capped at the owned amount, so with 3 owned a fourth call keeps it at
            // 3, though listeners are still notified.
            PendingFeedItemAmount = Mathf.Min((int)itemInfo.Amount, PendingFeedItemAmount + 1);
            BoardcastUpdateEvent();
        }

        public void Reset()
        {
            PendingFeedItemAmount = 0;
            BoardcastUpdateEvent();
        }

        public void UpdateAmount()
        {
            BoardcastUpdateEvent();
        }
    }

    public class FeedFoodItemView : MonoBehaviour, IGetLobbyTutorialAction
    {
        public Button RequestButton;
        public TextMeshProUGUI foodCount;
        public Image ItemBG;
        public Image ItemIcon;
        public Text itemAmountText;

        public BubbleMsgViewData msgDataForFeed;


        private FeedFoodItem feedFoodItem;

        public event System.Action<short> OnRequestFeedItem;

        private void Awake()
        {
            RequestButton.onClick.AddListener(OnClicked);
        }

        private void OnClicked()
        {
            // Asks only while unqueued units remain. A feed item must already be bound through
            // SetItemData, because the check reads it.
            if (feedFoodItem.DisplayAmount > 0 && null != OnRequestFeedItem)
            {
                OnRequestFeedItem(feedFoodItem.itemInfo.TemplateId);
            }
        }

        /// <summary>
        /// The view first unsubscribes from the item it held, so that item's later updates stop
        /// redrawing this view. Passing null only unbinds it and leaves the visuals as they were.
        /// </summary>
        public void SetItemData(FeedFoodItem item)
        {
            if (feedFoodItem != null)
            {
                feedFoodItem.OnRequestUpdateView -= UpdateItem;
                feedFoodItem = null;
            }

            if (item != null)
            {
                feedFoodItem = item;
                item.OnRequestUpdateView += UpdateItem;
                UpdateItem();
            }
        }

        /// <summary>
        /// Reads the bound item, so it is only valid after SetItemData has been given a non-null
        /// item.
        /// </summary>
        public bool HasItemToFeed { get { return feedFoodItem.DisplayAmount > 0; } }

        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            if (state == LobbyTutorialState.TAP_FEED_ALL_ITEMS)
            {
                return new LobbyTutorialAction(
                    LobbyTutorialActionType.FORCE_CLICK, 
                    msgDataForFeed, 
                    state, 
                    RequestButton, 
                    null, 
                    null);
            }
            return null;
        }

        #region Private Methods

        /// <summary>
        /// Redraws from the bound item, then hides the whole slot when its display amount reaches
        /// zero.
        /// </summary>
        private void UpdateItem()
        {
            ItemBG.sprite = GetPartsBGSprite(feedFoodItem.itemInfo.ItemRarity);
            ItemIcon.sprite = GetItemIconSprite(feedFoodItem.itemInfo.ItemId);
            itemAmountText.text = string.Format("x{0}", feedFoodItem.DisplayAmount);
            foodCount.text = feedFoodItem.itemInfo.RankPoints.ToString();

            //hide itemslots if amount is 0
            gameObject.SetActive(feedFoodItem.DisplayAmount > 0);
        }

        private Sprite GetPartsBGSprite(Calleza.Enums.Rarity type)
        {
            return Singleton<ResourcesService>.Instance.GetItemBGSprite(type);
        }

        private Sprite GetItemIconSprite(int itemId)
        {
            return Singleton<ResourcesService>.Instance.GetShopItemIcon(Calleza.Enums.ProductType.ITEM, itemId);
        }

        #endregion Private Methods
    }
}
