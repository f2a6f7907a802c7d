using System;
using System.Collections.Generic;
using System.Linq;
using EatMe.GameData;
using EatMe.Util;
using BranoVex.Util;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace EatMe.Clans
{
    /// <summary>
    /// Clan chat room: one ChatMsgController per chat entry of ClanInfoPD, kept in time order, and
    /// the send, ticket, join reply and announcement requests of the room.
    /// </summary>
    public class ClanChatRoomController : BasicController<ClanChatRoomView>
    {
        public event Action OnRequestClanInfoEvent;

        private List<ChatMsgController> msgControllers;

        /// <summary>
        /// Set once a batch of messages has arrived, so a view loaded later drops its loading state
        /// at once.
        /// </summary>
        private bool IsReceivedChatMsg;

        private ClanInfoPD ClanInfo
        {
            get { return Singleton<ClansService>.Instance.clanInfo; }
        }

        /// <summary>
        /// Subscribes for the controller's whole life, so entries that arrive before the view
        /// loads are built in LoadView.
        /// </summary>
        public override void Initialize()
        {
            msgControllers = new List<ChatMsgController>();

            ClanInfo.OnClanNewChatMsgEntry += OnClanNewChatMsgEntry;
            ClanInfo.OnClanBasicInfoUpdated += OnClanBasicInfoUpdated;
            // The leader flag lives in the player data, so a leadership change redraws too.
            Singleton<PlayerGameDataService>.Instance.OnPlayerInfoUpdated += OnClanBasicInfoUpdated;
            Singleton<ClansService>.Instance.OnBatchOfChatMsgReceived += OnBatchOfChatMsgReceived;
        }

        internal override void LoadView()
        {
            base.LoadView();

            View.ClanInfoButtonClicked += OnClanInfoButtonClicked;
            View.SendButtonClicked += RequestSendMsg;
            View.TicketButtonClicked += RequestTicket;
            View.MoreButtonClicked += RequestOlderChatMsg;
            View.AnnouncementEditSubmitted += RequestChangeAnnouncement;
            View.ScrollValueChanged += CheckMsgReaded;

            // Rows built while the view was unloaded get their views now.
            msgControllers.ForEach(msg =>
            {
                msg.LoadView();
                msg.SetParent(View.GetMsgParent());
            });
            SortMsg();

            View.UpdateBasicInfo(ClanInfo);

            if (IsReceivedChatMsg)
            {
                OnBatchOfChatMsgReceived();
            }
        }

        internal override void UnloadView()
        {
            if (View != null)
            {
                View.ClanInfoButtonClicked -= OnClanInfoButtonClicked;
                View.SendButtonClicked -= RequestSendMsg;
                View.TicketButtonClicked -= RequestTicket;
                View.MoreButtonClicked -= RequestOlderChatMsg;
                View.AnnouncementEditSubmitted -= RequestChangeAnnouncement;
                View.ScrollValueChanged -= CheckMsgReaded;

                msgControllers.ForEach(msg => msg.UnloadView());

                base.UnloadView();
            }
        }

        private void OnBatchOfChatMsgReceived()
        {
            IsReceivedChatMsg = true;

            if (View != null)
            {
                View.ShowLoadingView(false);
                CheckMsgReaded();
            }
        }

        private void OnClanBasicInfoUpdated()
        {
            if (View != null)
            {
                View.UpdateBasicInfo(ClanInfo);
            }
        }

        /// <summary>
        /// Every entry gets its own row; a removed entry that comes back shows its row again.
        /// </summary>
        private void OnClanNewChatMsgEntry(ChatMsg msg)
        {
            var msgController = new ChatMsgController();

            if (View != null)
            {
                msgController.Initialize();
                msgController.SetParent(View.GetMsgParent());
            }

            msgController.OnRequestDonateTicket += RequestDonateTicket;
            msgController.OnReplyJoinRequestEvent += RequestReplyJoinRequest;
            msgController.SetMsg(msg);

            msgControllers.Add(msgController);

            SortMsg();
        }

        /// <summary>
        /// Oldest first, so the newest entry is the last row; entries of the same time keep the
        /// order of their message ids.
        /// </summary>
        private void SortMsg()
        {
            var sorted = msgControllers.OrderBy(msg => msg.timestamp).ThenBy(msg => msg.messageId).ToList();

            for (int i = 0; i < sorted.Count; i++)
            {
                sorted[i].SetMsgOrder(i);
            }
        }

        private void CheckMsgReaded()
        {
            if (View != null)
            {
                var readLineY = View.GetReadLineY();
                msgControllers.ForEach(msg => msg.CheckMsgReaded(readLineY));
            }
        }

        private void OnClanInfoButtonClicked()
        {
            if (OnRequestClanInfoEvent != null)
            {
                OnRequestClanInfoEvent();
            }
        }

        protected virtual void RequestSendMsg(string msg)
        {
            Singleton<ClansService>.Instance.RequestSendMsg(msg);
        }

        /// <summary>
        /// A player with an open ticket request cannot place another.
        /// </summary>
        protected virtual void RequestTicket()
        {
            if (ClanInfo.CanRequestTicket)
            {
                Singleton<ClansService>.Instance.RequestTicket();
            }
        }

        protected virtual void RequestDonateTicket(long playerId)
        {
            Singleton<ClansService>.Instance.DonateTicket(playerId);
        }

        protected virtual void RequestReplyJoinRequest(long playerId, bool accepted)
        {
            Debug.LogFormat("[Clan Chat] Reply Join Request. (Player - ID: {0}, Accepted: {1})", playerId, accepted);

            Singleton<ClansService>.Instance.ReplyJoinRequest(playerId, accepted);
        }

        protected virtual void RequestChangeAnnouncement(string announcement)
        {
            Singleton<ClansService>.Instance.ChangeAnnouncement(announcement);
        }

        /// <summary>
        /// Asks for the messages before the oldest chat message held; with none held there is
        /// nothing older to ask for.
        /// </summary>
        protected virtual void RequestOlderChatMsg()
        {
            var messages = ClanInfo.chatMsg.Where(msg => msg.msgType == ChatMsgType.MSG).ToList();
            if (messages.Count == 0)
            {
                return;
            }

            Singleton<ClansService>.Instance.RequestOlderChatMsg(messages.Min(msg => msg.messageId));
        }
    }
}
