/*
 * Binds one ChatMsg to a ChatMsgView managed by BasicController. It subscribes to the message's
 * events, pushes changes to the view whenever one is loaded, and re-raises read, unread and
 * removed notifications. View button clicks become OnRequestDonateTicket or
 * OnReplyJoinRequestEvent, carrying the message's playerId. Message and order are kept so a view
 * loaded later is filled in at once.
 */
using EatMe.Util;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    public class ChatMsgController : BasicController<ChatMsgView>
    {
        public event System.Action<long> OnRequestDonateTicket;
        public event System.Action OnMsgReadedEvent;
        public event System.Action OnMsgUnreadEvent;
        public event System.Action OnMsgRemovedEvent;
        public event System.Action<long, bool> OnReplyJoinRequestEvent;

        /// <summary>
        /// These read through chatMsg, so SetMsg must have been called first.
        /// </summary>
        public bool IsReaded { get { return chatMsg.isReaded; } }

        public bool IsRemoved { get { return chatMsg.isRemoved; } }

        public long timestamp { get { return chatMsg.timestampUTC; } }

        public ChatMsgType msgType { get { return chatMsg.msgType; } }

        public int messageId { get { return chatMsg.messageId; } }

        private ChatMsg chatMsg;

        /// <summary>
        /// Kept so LoadView can restore the view's sibling position.
        /// </summary>
        private int msgOrder;

        /// <summary>
        /// Loads the view.
        /// </summary>
        internal override void LoadView()
        {
            base.LoadView();

            // Subscribed on load and removed in UnloadView, so an unloaded view no longer reaches
            // this controller.
            View.OnDonateCliackedEvent += OnDonateCliacked;
            View.OnApproveClickedEvent += OnApproveClicked;
            View.OnRejectClickedEvent += OnRejectClicked;

            // A view loaded before SetMsg stays empty until SetMsg fills it.
            if (!(chatMsg == null))
            {
                UpdateMsg();
                SetMsgOrder(msgOrder);
            }
        }

        /// <summary>
        /// Unloads the view.
        /// </summary>
        internal override void UnloadView()
        {
            View.OnDonateCliackedEvent -= OnDonateCliacked;
            View.OnApproveClickedEvent -= OnApproveClicked;
            View.OnRejectClickedEvent -= OnRejectClicked;

            base.UnloadView();
        }

        public void SetMsg(ChatMsg msg)
        {
            // Detaching from the previous message stops its events from reaching this controller.
            if (chatMsg != null)
            {
                chatMsg.OnMsgUpdatedEvent -= UpdateMsg;
                chatMsg.OnMsgRemovedEvent -= RemoveMsg;
                chatMsg.OnMsgReadedEvent -= MarkReaded;
                chatMsg.OnMsgUnreadedEvent -= MarkUnreaded;
                chatMsg = null;
            }

            chatMsg = msg;
            chatMsg.OnMsgUpdatedEvent += UpdateMsg;
            chatMsg.OnMsgRemovedEvent += RemoveMsg;
            chatMsg.OnMsgReadedEvent += MarkReaded;
            chatMsg.OnMsgUnreadedEvent += MarkUnreaded;

            // Does nothing without a view; LoadView applies the message later.
            UpdateMsg();
        }

        public override bool Equals(object obj)
        {
            // Compares using ChatMsg's rule, so a ChatMsg with the same type and id counts as
            // equal.
            return chatMsg.Equals(obj);
        }

        public void SetParent(Transform parent)
        {
            if (View != null)
            {
                View.SetParent(parent);
            }
        }

        public void UpdateMsg()
        {
            if (View != null)
            {
                View.UpdateMsg(chatMsg);
            }
        }

        public void SetMsgOrder(int index)
        {
            // Stored even without a view, so LoadView can apply it later.
            msgOrder = index;

            if (View != null)
            {
                View.SetMsgOrder(index);
            }
        }

        public void CheckMsgReaded(float bottomY)
        {
            // Only unread messages with a loaded view are checked; the view counts as read once
            // its y is at or above bottomY. MarkReaded then raises this controller's
            // OnMsgReadedEvent.
            if (!chatMsg.isReaded && View != null && View.IsMsgReaded(bottomY))
            {
                chatMsg.MarkReaded();
            }
        }

        private void RemoveMsg()
        {
            // The view is hidden before listeners hear of the removal.
            if (View != null)
            {
                View.RemoveMsg();
            }

            if (OnMsgRemovedEvent != null)
            {
                OnMsgRemovedEvent();
            }
        }

        private void MarkReaded()
        {
            if (OnMsgReadedEvent != null)
            {
                OnMsgReadedEvent();
            }
        }

        private void MarkUnreaded()
        {
            if (OnMsgUnreadEvent != null)
            {
                OnMsgUnreadEvent();
            }
        }

        private void OnDonateCliacked()
        {
            if (chatMsg != null && OnRequestDonateTicket != null)
            {
                // The donation targets the player who asked for tickets.
                OnRequestDonateTicket(chatMsg.playerId);
            }
        }

        private void OnApproveClicked()
        {
            OnReplyJoinRequest(true);
        }

        private void OnRejectClicked()
        {
            OnReplyJoinRequest(false);
        }

        private void OnReplyJoinRequest(bool accept)
        {
            if (OnReplyJoinRequestEvent != null)
            {
                // Passes the requesting player's id and whether the request was approved.
                OnReplyJoinRequestEvent(chatMsg.playerId, accept);
            }
        }
    }
}
