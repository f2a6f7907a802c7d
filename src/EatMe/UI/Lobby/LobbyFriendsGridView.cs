/*
 * Grid of friend strips that fills each item from a FriendData. It relays every item's button
 * events as this grid's own events, each carrying the friend's player id.
 */
using Assets.EatMe.Scripts.FriendList;
using System;
using EatMe.FriendList;

namespace EatMe.UI.Lobby
{
    public class LobbyFriendsGridView : GridView<FriendDataView, FriendData>
    {
        public event Action<long> OnNotifyEvent;
        public event Action<long> OnJoinEvent;
        public event Action<long> OnRequestProfileEvent;
        public event Action<long> OnRequestSendGiftEvent;
        public event Action<long> OnRequestRemoveFriendEvent;

        public void UpdateFriendList(FriendData[] datas)
        {
            base.UpdateGrid(datas);
        }

        /// <summary>
        /// Hook for the base grid: the item's five events are routed to private handlers, which
        /// re-raise them only when a listener exists.
        /// </summary>
        protected override void RegisterEvents(FriendDataView item)
        {
            item.OnNotifyEvent += OnRequestNotify;
            item.OnJoinEvent += OnRequestJoin;
            item.OnRequestProfileEvent += OnRequestProfile;
            item.OnReuqestSendGiftEvent += OnRequestSendGift;
            item.OnRequestRemoveFriendEvent += OnRequestRemoveFriend;
        }

        /// <summary>
        /// A strip's contents come only from SetDataOnStrip with the matching FriendData.
        /// </summary>
        protected override void UpdateItem(FriendDataView item, FriendData data)
        {
            item.SetDataOnStrip(data);
        }

        /// <summary>
        /// With no subscriber, the click is dropped without error.
        /// </summary>
        private void OnRequestNotify(long playerId)
        {
            if (OnNotifyEvent != null)
            {
                OnNotifyEvent(playerId);
            }
        }

        private void OnRequestJoin(long playerId)
        {
            if (OnJoinEvent != null)
            {
                OnJoinEvent(playerId);
            }
        }

        private void OnRequestProfile(long playerId)
        {
            if (OnRequestProfileEvent != null)
            {
                OnRequestProfileEvent(playerId);
            }
        }

        private void OnRequestSendGift(long playerId)
        {
            if (OnRequestSendGiftEvent != null)
            {
                OnRequestSendGiftEvent(playerId);
            }
        }

        private void OnRequestRemoveFriend(long playerId)
        {
            if (OnRequestRemoveFriendEvent != null)
            {
                OnRequestRemoveFriendEvent(playerId);
            }
        }
    }
}
