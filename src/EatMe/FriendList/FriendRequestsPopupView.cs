/*
 * Lists pending friend requests in a grid of FriendRequestObject rows. Each row's accept, reject
 * and profile events are re-raised as this view's own events with the same player id, so listeners
 * subscribe once here rather than per row. The close button raises OnCloseButtonClicked.
 */
using Calleza.Packets;
using BranoVex.Util;
using System;
using UnityEngine.UI;

namespace EatMe.FriendList
{
    public class FriendRequestsPopupView : GridView<FriendRequestObject, FriendDataBasePD>, IView
    {
        public event Action OnCloseButtonClicked;
        public event Action<long> OnAcceptRequest;
        public event Action<long> OnRejectRequest;
        public event Action<long> OnProfilePopupRequest;

        public Button closeBtn;

        protected override void Awake()
        {
            base.Awake();
            closeBtn.onClick.AddListener(OnRequestClose);
        }

        /// <summary>
        /// Hooks a row's three events to this view's forwarding methods so each click reaches the
        /// popup-level events.
        /// </summary>
        protected override void RegisterEvents(FriendRequestObject item)
        {
            item.OnAcceptFriendRequest += AcceptFriend;
            item.OnRejectFriendRequest += RejectFriend;
            item.OnRequestProfilePopup += RequestProfilePopup;
        }

        protected override void UpdateItem(FriendRequestObject item, FriendDataBasePD data)
        {
            item.SetData(data);
        }

        /// <summary>
        /// Passes the request array to the base grid, which fills rows through UpdateItem.
        /// </summary>
        public void UpdateFriendRequestList(FriendDataBasePD[] requestList)
        {
            UpdateGrid(requestList);
        }

        /// <summary>
        /// Forwards the id only if something is subscribed; with no listener the click is dropped
        /// here.
        /// </summary>
        internal void AcceptFriend(long id)
        {
            if (OnAcceptRequest != null)
            {
                OnAcceptRequest(id);
            }
        }

        internal void RejectFriend(long id)
        {
            if (OnRejectRequest != null)
            {
                OnRejectRequest(id);
            }
        }

        internal void RequestProfilePopup(long id)
        {
            if (OnProfilePopupRequest != null)
            {
                OnProfilePopupRequest(id);
            }
        }

        internal void OnRequestClose()
        {
            if (OnCloseButtonClicked != null)
            {
                OnCloseButtonClicked();
            }
        }
    }
}
