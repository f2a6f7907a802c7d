/*
 * Models one clan chat entry built from a plain message, a ticket request or a join request
 * packet. Each UpdateMsg overload copies its packet, clears a stale read flag, then clears the
 * removed flag and raises OnMsgUpdatedEvent. Read state lives in PlayerPrefs, keyed by type plus
 * messageId for plain messages or playerId for requests, so it survives restarts. A newer request
 * from the same player can therefore turn an entry unread again. Equals follows the same identity
 * rule.
 */
using EatMe.Scripts.GameData;
using Calleza.Packets;
using SmartLocalization;
using UnityEngine;

namespace EatMe.Clans
{
    public class ChatMsg
    {
        public event System.Action OnMsgUpdatedEvent;
        public event System.Action OnMsgRemovedEvent;
        public event System.Action OnMsgReadedEvent;
        public event System.Action OnMsgUnreadedEvent;

        public ChatMsgType msgType;
        public long playerId;
        public long timestampUTC;

        /// <summary>
        /// Join and ticket requests wrap the sender name in a fixed English phrase; every other
        /// type shows only the sender.
        /// </summary>
        public string Header
        {
            get
            {
                switch (msgType)
                {
                    case ChatMsgType.JOIN_REQUEST:
                         return string.Format("{0} Request Join Clan", sender);
                    case ChatMsgType.TICKET_REQUEST:
                        return string.Format("{0} Requested Ticket", sender);
                    default:
                        return sender;
                }
            }
        }

        public string Message
        {
            get
            {
                switch (msgType)
                {
                    case ChatMsgType.JOIN_REQUEST:
                        return message;
                    case ChatMsgType.TICKET_REQUEST:
                        // Shows progress, e.g. receivedTickets 2 and maxTicketsToReceive 5 give "2
                        // / 5".
                        return string.Format(TICKET_REQUEST_MESSAGE_FORMAT, receivedTickets, maxTicketsToReceive);
                    default:
                        return message;
                }
            }
        }

        /// <summary>
        /// False when the key is missing or does not parse; MarkReaded stores true.ToString(),
        /// which TryParse reads back as true.
        /// </summary>
        public bool isReaded
        {
            get
            {
                bool isReadedResult = false;
                bool.TryParse(PlayerPrefs.GetString(isReadedKey, string.Empty), out isReadedResult);
                return isReadedResult;
            }
        }

        /// <summary>
        /// Set by RemoveMsg and cleared again by every UpdateMsg.
        /// </summary>
        public bool isRemoved { get; private set; }

        public bool isMyPlayer
        {
            get { return playerId == GameDataContainer.PlayerData.PlayerId; }
        }

        public bool isClanLeader
        {
            get { return GameDataContainer.PlayerData.isClanLeader; }
        }

        /// <summary>
        /// Meaningful only for MSG entries, where it identifies the message.
        /// </summary>
        public int messageId;

        private string sender;
        private string message;

        private sbyte receivedTickets;
        private sbyte maxTicketsToReceive;

        private const string JOIN_REQUEST_HEADER_FORMAT_KEY = "chat_join_header";
        private const string TICKET_REQUEST_HEADER_FORMAT_KEY = "chat_ticket_header";
        private const string TICKET_REQUEST_MESSAGE_FORMAT = "{0} / {1}";

        internal const string READED_KEY_FORMAT = "{0}_{1}";
        private const string READED_TIMESTAMP_KEY_FORMAT = "{0}_TIMESTAMP";

        private string isReadedKey
        {
            // Uses the enum name plus an id, e.g. "MSG_42" for message 42 or "TICKET_REQUEST_7"
            // for player 7. All requests of one type from one player share a key.
            get { return string.Format(READED_KEY_FORMAT, msgType, msgType == ChatMsgType.MSG ? messageId : playerId); }
        }

        private string isReadedTimestampKey
        {
            // For example "MSG_42_TIMESTAMP"; it holds the entry's timestamp at the moment it was
            // marked read.
            get { return string.Format(READED_TIMESTAMP_KEY_FORMAT, isReadedKey); }
        }

        public ChatMsg(ClanJoinRequestInfoPD packet)
        {
            UpdateMsg(packet);
        }

        public ChatMsg(TicketRequestPD packet)
        {
            UpdateMsg(packet);
        }

        public ChatMsg(ChatMessagePD packet)
        {
            UpdateMsg(packet);
        }

        public void UpdateMsg(ChatMessagePD packet)
        {
            msgType = ChatMsgType.MSG;
            timestampUTC = packet.timestamp;
            sender = packet.sender;
            message = packet.message;
            messageId = packet.messageId;
            playerId = packet.senderId;

            // Runs after timestampUTC is overwritten, so the packet's new time is compared with
            // the stored read time.
            DefineNewMsg();

            BoardcastUpdate();
        }

        public void UpdateMsg(TicketRequestPD packet)
        {
            msgType = ChatMsgType.TICKET_REQUEST;
            timestampUTC = packet.timestamp;
            sender = packet.playerName;
            playerId = packet.playerId;
            receivedTickets = packet.receivedTickets;
            maxTicketsToReceive = packet.maxTicketsToReceive;

            DefineNewMsg();

            BoardcastUpdate();
        }

        public void UpdateMsg(ClanJoinRequestInfoPD packet)
        {
            msgType = ChatMsgType.JOIN_REQUEST;
            timestampUTC = packet.timestamp;
            sender = packet.playerName;
            playerId = packet.playerId;
            message = packet.message;

            DefineNewMsg();

            BoardcastUpdate();
        }

        public void MarkReaded()
        {
            if (!isReaded)
            {
                // The timestamp is written alongside the flag and both are saved, so DefineNewMsg
                // can later tell whether a newer packet arrived.
                PlayerPrefs.SetString(isReadedTimestampKey, timestampUTC.ToString());
                PlayerPrefs.SetString(isReadedKey, true.ToString());
                PlayerPrefs.Save();

                if (OnMsgReadedEvent != null)
                {
                    OnMsgReadedEvent();
                }
            }
        }

        public void RemoveMsg()
        {
            isRemoved = true;
            if (isReaded)
            {
                // Only the read flag is deleted; the timestamp key stays.
                PlayerPrefs.DeleteKey(isReadedKey);
                PlayerPrefs.Save();
            }

            if (OnMsgRemovedEvent != null)
            {
                OnMsgRemovedEvent();
            }
        }

        private void BoardcastUpdate()
        {
            // An update brings back an entry that had been removed.
            isRemoved = false;

            if (OnMsgUpdatedEvent != null)
            {
                OnMsgUpdatedEvent();
            }
        }

        private void DefineNewMsg()
        {
            if (isReaded)
            {
                long isReadedTimestampUTC = 0;
                // Unread again only when the stored time parses and the new one is later. Read at
                // 1000 and updated at 1500 becomes unread; updated at 1000 stays read.
                if (long.TryParse(PlayerPrefs.GetString(isReadedTimestampKey, string.Empty), out isReadedTimestampUTC) && timestampUTC > isReadedTimestampUTC)
                {
                    PlayerPrefs.DeleteKey(isReadedKey);
                    PlayerPrefs.Save();

                    if (OnMsgUnreadedEvent != null)
                    {
                        OnMsgUnreadedEvent();
                    }
                }
            }
        }

        public override bool Equals(object obj)
        {
            var item = obj as ChatMsg;
            // Different types are never equal; MSG entries match on messageId, requests on
            // playerId.
            if (item != null && item.msgType == msgType)
            {
                return (msgType == ChatMsgType.MSG ? item.messageId == messageId : item.playerId == playerId);
            }
            else
                return false;
        }
    }
}
