using EatMe.Util;
using System;
using UnityEngine;

namespace EatMe.Clans
{
    /// <summary>
    /// Row that holds all three type panels and the left or right arrow showing who sent the
    /// message.
    /// </summary>
    public class ChatMsgView : BasicView
    {
        public event Action OnDonateCliackedEvent;
        public event Action OnApproveClickedEvent;
        public event Action OnRejectClickedEvent;

        public ChatMsgNormalView msgView;
        public ChatMsgTicketView ticketView;
        public ChatMsgJoinView joinView;

        public UnityEngine.UI.Image msgBackground;

        public UnityEngine.UI.Image leftArrow;
        public UnityEngine.UI.Image rightArrow;

        private ChatMsgBaseView[] msgViews;

        /// <summary>
        /// Awake this instance.
        /// </summary>
        void Awake()
        {
            ticketView.OnDonateClickedEvent += OnDonateClicked;
            joinView.OnApproveClickedEvent += OnApproveClicked;
            joinView.OnRejectClickedEvent += OnRejectClicked;

            msgViews = new ChatMsgBaseView[] { msgView, ticketView, joinView };
        }

        /// <summary>
        /// Updates the message.
        /// </summary>
        /// <param name="msg">Message.</param>
        public void UpdateMsg(ChatMsg msg)
        {
            SetActive(true);

            // All panels get the message; each shows or hides itself by type.
            Array.ForEach(msgViews, view => { view.SetMsg(msg); });

            leftArrow.enabled = !msg.isMyPlayer;
            rightArrow.enabled = msg.isMyPlayer;

            // The bubble color copies the arrow on the sender's side.
            msgBackground.color = msg.isMyPlayer ? rightArrow.color : leftArrow.color;
        }

        /// <summary>
        /// Sets the message order.
        /// </summary>
        /// <param name="index">Index.</param>
        public void SetMsgOrder(int index)
        {
            // Places the row among its siblings, which sets its position in the layout.
            transform.SetSiblingIndex(index);
        }

        /// <summary>
        /// Removes the message.
        /// </summary>
        public void RemoveMsg()
        {
            SetActive(false);
        }

        /// <summary>
        /// Sets the active.
        /// </summary>
        /// <param name="flag">If set to <c>true</c> flag.</param>
        public override void SetActive(bool flag)
        {
            gameObject.SetActive(flag);
        }

        /// <summary>
        /// Determines whether this instance is message readed the specified bottomY.
        /// </summary>
        /// <returns><c>true</c> if this instance is message readed the specified bottomY; otherwise, <c>false</c>.</returns>
        /// <param name="bottomY">Bottom y.</param>
        public bool IsMsgReaded(float bottomY)
        {
            return transform.position.y >= bottomY;
        }

        /// <summary>
        /// Called when donate is cliacked.
        /// </summary>
        private void OnDonateClicked()
        {
            if (OnDonateCliackedEvent != null)
            {
                OnDonateCliackedEvent();
            }
        }

        /// <summary>
        /// Called when approve is clicked.
        /// </summary>
        private void OnApproveClicked()
        {
            if (OnApproveClickedEvent != null)
            {
                OnApproveClickedEvent();
            }
        }

        /// <summary>
        /// Called when reject is clicked.
        /// </summary>
        private void OnRejectClicked()
        {
            if (OnRejectClickedEvent != null)
            {
                OnRejectClickedEvent();
            }
        }
    }
}
