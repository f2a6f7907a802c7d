/*
 * Grid of feed-food slots. Each visible cell is bound to one FeedFoodItem, a cell's feed request
 * is passed up as OnRequestFeedItemEvent, and the two feeding tutorial states are answered here or
 * by a cell.
 */
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.FishCollection
{
    public class FishSetDetailsFeedItemGridView : GridView<FeedFoodItemView, FeedFoodItem>, IGetLobbyTutorialAction
    {
        public event Action<short> OnRequestFeedItemEvent;

        public BubbleMsgViewData msgDataForIntro;

        public void UpdateItems(FeedFoodItem[] arr)
        {
            UpdateGrid(arr);
        }

        #region Client Methods

        /// <summary>
        /// Hidden cells are unbound, so they no longer listen to item updates.
        /// </summary>
        protected override void SetItemActive(FeedFoodItemView item, bool flag, int idx)
        {
            base.SetItemActive(item, flag, idx);

            if (!flag)
            {
                item.SetItemData(null);
            }
        }

        protected override void UpdateItem(FeedFoodItemView item, FeedFoodItem data)
        {
            item.SetItemData(data);
        }

        protected override void RegisterEvents(FeedFoodItemView item)
        {
            item.OnRequestFeedItem += OnRequestFeedItem;
        }

        private void OnRequestFeedItem(short itemId)
        {
            if (OnRequestFeedItemEvent != null)
            {
                OnRequestFeedItemEvent(itemId);
            }
        }

        #endregion Client Methods

        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            switch (state)
            {
                case LobbyTutorialState.INTRO_ITEM_LIST_FOR_FEEDING:
                    return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_INTRO, msgDataForIntro, state, null, transform, null);
                case LobbyTutorialState.TAP_FEED_ALL_ITEMS:
                    // The tap step targets the first cell that still has unqueued units. If no
                    // cell has any, no action is returned.
                    var target = list.FirstOrDefault((item) => item.HasItemToFeed);
                    if (target != null)
                    {
                        return target.GetLobbyTutorialAction(state);
                    }
                    break;
            }
            return null;
        }
    }
}
