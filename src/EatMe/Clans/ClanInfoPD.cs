/*
 * Holds the client-side state of the local player's clan and turns incoming packet data into
 * in-place updates plus change events for the UI. Scalar settings raise one argument-less
 * basic-info event. List entries (members, chat messages, buffs, forges, quests) are looked up by
 * a key and either updated in place or appended with a per-type new-entry event, so listeners see
 * each object once and then follow its own changes. Members and messages are removed by marking
 * them through their own methods, not by taking them out of the lists. ClearClan resets this state
 * when the player's clan ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Scripts.GameData;

namespace EatMe.Clans
{
    public class ClanInfoPD
    {
        /// <summary>
        /// Clan id and name are not stored here; each read goes to GameDataContainer.PlayerData.
        /// </summary>
        public long clanId
        {
            get
            {
                return GameDataContainer.PlayerData.clanId;
            }
        }

        public string clanName
        {
            get
            {
                return GameDataContainer.PlayerData.clanName;
            }
        }

        /// <summary>
        /// Stays null until the first full SM_CLAN_STATS arrives; the partial-update overload does
        /// nothing before then.
        /// </summary>
        public SM_CLAN_STATS clanStats;
        public List<ClanEventLogEntryPD> clanEvents;
        public List<ClanMember> clanMembers;
        public List<ChatMsg> chatMsg;
        public List<ClanBuffsInfo> buffsInfos;
        public List<ClanForgeInfo> forgeInfos;
        public List<ClanQuest> clanQuests;

        public string clanAnnouncement;
        public string clanDescription;
        public int clanTrophies;
        public sbyte clanLevel;
        public short clanOnlineCount;
        public short clanTotalMemberCount;
        public ClanVisibility clanVisibility;
        public ClanLevelInfo clanLevelInfo;


        /// <summary>
        /// The basic-info and stats events carry no arguments, so subscribers re-read the fields of
        /// this object.
        /// </summary>
        public event Action OnClanBasicInfoUpdated;
        public event Action OnClanStatsInfoUpdated;
        public event Action<ClanEventLogEntryPD> OnClanNewEventLogEntry;
        public event Action<ClanMember> OnClanNewMemberEntry;
        public event Action<ChatMsg> OnClanNewChatMsgEntry;
        public event Action<ClanBuffsInfo> OnClanBuffsInfoEntry;
        public event Action<ClanForgeInfo> OnClanForgeInfoEntry;
        public event Action<ClanQuest> OnClanQuestEntry;
        public event Action<int, sbyte> OnClanQuestSlotEntry;
        public event Action OnClanClearedEvent;
        public event Action OnChatMsgReadedEvent;

        /// <summary>
        /// All lists start empty rather than null, so lookups and ClearClan work before any packet
        /// arrives.
        /// </summary>
        public ClanInfoPD()
        {
            chatMsg = new List<ChatMsg>();
            clanMembers = new List<ClanMember>();
            clanEvents = new List<ClanEventLogEntryPD>();
            clanLevelInfo = new ClanLevelInfo();
            buffsInfos = new List<ClanBuffsInfo>();
            forgeInfos = new List<ClanForgeInfo>();
            clanQuests = new List<ClanQuest>();
        }

        public bool IsLeader => GameDataContainer.PlayerData.isClanLeader;
        /// <summary>
        /// Looks only at the first ticket request from the local player in chatMsg.
        /// UpdateMsg(TicketRequestPD) keeps one entry per player and reuses it, so this is true
        /// when no such entry exists yet or that entry is marked removed.
        /// </summary>
        public bool CanRequestTicket
        {
            get
            {
                var msg = chatMsg.FirstOrDefault(m => m.msgType == ChatMsgType.TICKET_REQUEST && m.isMyPlayer);
                return msg == null || msg.isRemoved;
            }
        }

        private void BoardcastBasicInfoUpdate()
        {
            if (OnClanBasicInfoUpdated != null)
            {
                OnClanBasicInfoUpdated();
            }
        }

        private void BoardcastStatsInfoUpdate()
        {
            if (OnClanStatsInfoUpdated != null)
            {
                OnClanStatsInfoUpdated();
            }
        }

        /// <summary>
        /// Every message added to chatMsg passes through here, so each one is hooked to OnMsgReaded
        /// before listeners hear of it; nothing in this class unhooks it.
        /// </summary>
        private void BoardcastNewChatMsgEntry(ChatMsg msg)
        {
            msg.OnMsgReadedEvent += OnMsgReaded;
            chatMsg.Add(msg);

            if (OnClanNewChatMsgEntry != null)
            {
                OnClanNewChatMsgEntry(msg);
            }
        }

        /// <summary>
        /// Forwards any single message's read event as one clan-wide event without saying which
        /// message was read.
        /// </summary>
        private void OnMsgReaded()
        {
            if (OnChatMsgReadedEvent != null)
            {
                OnChatMsgReadedEvent();
            }
        }

        public void UpdateLevelGold(int gold)
        {
            clanLevelInfo.goldDonations.UpdateDonatedCount(gold);
        }

        public void UpdateLevelInfo(SM_NEXT_CLAN_LEVEL_INFO packet)
        {
            UnityEngine.Debug.Log("UpdateLevelInfo");
            clanLevelInfo.UpdateNextLevelInfo(packet);
        }

        /// <summary>
        /// Items are matched by templateId; an id not in the donation list is ignored.
        /// </summary>
        public void UpdateLevelItem(short itemId, short count)
        {
            var item = clanLevelInfo.itemDonations.FirstOrDefault(i => i.templateId == itemId);
            if (item != null)
            {
                item.UpdateDonatedCount(count);
            }
        }

        public void UpdateStats(SM_CLAN_STATS stats)
        {
            clanStats = stats;
            BoardcastStatsInfoUpdate();
        }

        /// <summary>
        /// Copies only the three counters onto the stats already held; every other field keeps the
        /// value from the last full packet.
        /// </summary>
        public void UpdateStats(SM_CLAN_STATS_UPDATE stats)
        {
            if (clanStats != null)
            {
                clanStats.buffsActivated = stats.buffsActivated;
                clanStats.hatsUnlocked = stats.hatsUnlocked;
                clanStats.questsWon = stats.questsWon;
                BoardcastStatsInfoUpdate();
            }
        }

        public void AddEventLog(ClanEventLogEntryPD eventLog)
        {
            // Each subscription sends the log again; an entry already held is not added twice.
            if (clanEvents.Exists(e => e.eventId == eventLog.eventId)) return;
            clanEvents.Add(eventLog);

            if (OnClanNewEventLogEntry != null)
            {
                OnClanNewEventLogEntry(eventLog);
            }
        }

        /// <summary>
        /// Members and messages are told to remove themselves but stay in their lists, so a later
        /// packet with the same key finds and reuses those objects. buffsInfos, forgeInfos,
        /// clanQuests and the scalar fields are left as they are.
        /// </summary>
        public void ClearClan()
        {
            clanMembers.ForEach(c => c.RemoveMember());
            chatMsg.ForEach(msg => msg.RemoveMsg());
            // Log entries have no removed flag; the next clan's log must not follow the old one.
            clanEvents.Clear();
            if (OnClanClearedEvent != null)
            {
                OnClanClearedEvent();
            }
        }

        /// <summary>
        /// The level is written to clanLevel and clanLevelInfo before listeners are notified, so a
        /// handler reads the two in agreement.
        /// </summary>
        public void UpdateLevel(sbyte level)
        {
            clanLevel = level;
            clanLevelInfo.UpdateCurrentLevel(level);
            BoardcastBasicInfoUpdate();
        }

        public void UpdateDescription(string desc)
        {
            clanDescription = desc;
            BoardcastBasicInfoUpdate();
        }

        public void UpdateAnnouncement(string announcement)
        {
            clanAnnouncement = announcement;
            BoardcastBasicInfoUpdate();
        }

        public void UpdateTrophiesCount(int trophies)
        {
            clanTrophies = trophies;
            BoardcastBasicInfoUpdate();
        }

        public void UpdateVisibilitySetting(ClanVisibility visibility)
        {
            clanVisibility = visibility;
            BoardcastBasicInfoUpdate();
        }

        /// <summary>
        /// Both counts are set before the single event fires; ClanInfoView uses
        /// clanTotalMemberCount to decide whether a leader may leave.
        /// </summary>
        public void UpdateOnlineCount(short online, short total)
        {
            clanOnlineCount = online;
            clanTotalMemberCount = total;
            BoardcastBasicInfoUpdate();
        }

        /// <summary>
        /// This and the next two methods silently drop updates for a player id not in clanMembers.
        /// </summary>
        public void UpdateMemberTrophies(long playerId, int trophies)
        {
            var member = clanMembers.FirstOrDefault(m => m.playerId == playerId);
            if (member != null)
            {
                member.UpdateTrophies(trophies);
            }
        }

        public void UpdateMemberLastOnline(long playerId, long timestamp)
        {
            var member = clanMembers.FirstOrDefault(m => m.playerId == playerId);
            if (member != null)
            {
                member.UpdateLastOnline(timestamp);
            }
        }

        public void UpdateMemberLeaderRole(long playerId, bool isLeader)
        {
            var member = clanMembers.FirstOrDefault(m => m.playerId == playerId);
            if (member != null)
            {
                member.UpdateLeaderRole(isLeader);
            }
        }

        /// <summary>
        /// Upsert keyed by playerId: an existing member, even one marked removed, is updated in
        /// place and raises no event; only a new id creates a ClanMember and fires
        /// OnClanNewMemberEntry.
        /// </summary>
        public void UpdateMember(ClanMemberInfoPD packet)
        {
            var member = clanMembers.FirstOrDefault(m => m.playerId == packet.playerId);
            if (member != null)
            {
                member.UpdateMember(packet);
            }
            else
            {
                member = new ClanMember(packet);
                clanMembers.Add(member);

                if (OnClanNewMemberEntry != null)
                {
                    OnClanNewMemberEntry(member);
                }
            }
        }

        /// <summary>
        /// Marks rather than deletes, so the member keeps its place in clanMembers and can be found
        /// again by UpdateMember.
        /// </summary>
        public void RemoveMember(long playerId)
        {
            var member = clanMembers.FirstOrDefault(m => m.playerId == playerId);
            if (member != null)
            {
                member.RemoveMember();
            }
        }

        /// <summary>
        /// Only MSG messages are matched by messageId, so a request entry that shares an id is
        /// never overwritten by chat text.
        /// </summary>
        public void UpdateMsg(ChatMessagePD packet)
        {
            UnityEngine.Debug.Log("UpdateMsg | ChatMessagePD");
            var msg = chatMsg.FirstOrDefault(m => m.msgType == ChatMsgType.MSG && m.messageId == packet.messageId);
            if (msg != null)
            {
                msg.UpdateMsg(packet);
                UnityEngine.Debug.Log("UpdateMsg with packet");
            }
            else
            {
                UnityEngine.Debug.Log("BoardcastNewChatMsgEntry");
                BoardcastNewChatMsgEntry(new ChatMsg(packet));
            }
        }

        /// <summary>
        /// Ticket requests are keyed by playerId, so each player has at most one entry; a later
        /// request from the same player updates that same entry.
        /// </summary>
        public void UpdateMsg(TicketRequestPD packet)
        {
            var msg = chatMsg.FirstOrDefault(m => m.msgType == ChatMsgType.TICKET_REQUEST && m.playerId == packet.playerId);
            if (msg != null)
            {
                msg.UpdateMsg(packet);
            }
            else
            {
                msg = new ChatMsg(packet);
                BoardcastNewChatMsgEntry(msg);
            }

            // CanRequestTicket reads the local player's entry, so basic-info listeners are told
            // whenever it changes.
            if (msg.isMyPlayer)
            {
                BoardcastBasicInfoUpdate();
            }
        }

        /// <summary>
        /// Join requests follow the same one-entry-per-player rule but raise no basic-info event.
        /// </summary>
        public void UpdateMsg(ClanJoinRequestInfoPD packet)
        {
            var msg = chatMsg.FirstOrDefault(m => m.msgType == ChatMsgType.JOIN_REQUEST && m.playerId == packet.playerId);
            if (msg != null)
            {
                msg.UpdateMsg(packet);
            }
            else
            {
                BoardcastNewChatMsgEntry(new ChatMsg(packet));
            }
        }

        /// <summary>
        /// Marks the entry through its own RemoveMsg and keeps it in chatMsg, as RemoveJoinRequest
        /// does.
        /// </summary>
        public void RemoveTicketRequest(long playerId)
        {
            var msg = chatMsg.FirstOrDefault(m => m.msgType == ChatMsgType.TICKET_REQUEST && m.playerId == playerId);
            if (msg != null)
            {
                msg.RemoveMsg();
            }
        }

        public void RemoveJoinRequest(long playerId)
        {
            var msg = chatMsg.FirstOrDefault(m => m.msgType == ChatMsgType.JOIN_REQUEST && m.playerId == playerId);
            if (msg != null)
            {
                msg.RemoveMsg();
            }
        }

        /// <summary>
        /// Buffs are keyed by buffId: an existing one is updated in place, a new one is appended
        /// and announced once through OnClanBuffsInfoEntry.
        /// </summary>
        public void UpdateBuffs(ClanBuffPD packet)
        {
            var buffs = buffsInfos.FirstOrDefault(buff => buff.buffId == packet.buffId);
            if (buffs != null)
            {
                buffs.UpdateBuffs(packet);
            }
            else
            {
                buffs = new ClanBuffsInfo(packet);
                buffsInfos.Add(buffs);

                if (OnClanBuffsInfoEntry != null)
                {
                    OnClanBuffsInfoEntry(buffs);
                }
            }
        }

        /// <summary>
        /// This and the following buff methods act only on buffs already received through
        /// UpdateBuffs; an unknown buffId is ignored.
        /// </summary>
        public void ActivateBuffs(short buffId, long activationTimestamp)
        {
            var buffs = buffsInfos.FirstOrDefault(buff => buff.buffId == buffId);
            if (buffs != null)
            {
                buffs.ActivateBuffs(activationTimestamp);
            }
        }

        public void DeactivateBuffs(short buffId)
        {
            var buffs = buffsInfos.FirstOrDefault(buff => buff.buffId == buffId);
            if (buffs != null)
            {
                buffs.DeactivateBuffs();
            }
        }

        public void DonateGoldForBuff(short buffId, int newGold)
        {
            var buffs = buffsInfos.FirstOrDefault(buff => buff.buffId == buffId);
            if (buffs != null)
            {
                buffs.UpdateDonatedGold(newGold);
            }
        }

        public void UnlcokBuff(short buffId)
        {
            var buffs = buffsInfos.FirstOrDefault(buff => buff.buffId == buffId);
            if (buffs != null)
            {
                buffs.UnlockedBuffs();
            }
        }

        /// <summary>
        /// Same upsert pattern keyed by forgeId, with OnClanForgeInfoEntry firing only for a new
        /// forge.
        /// </summary>
        public void UpdateForge(ClanForgePD packet)
        {
            var forge = forgeInfos.FirstOrDefault(info =>
            {
                return info.forgeId == packet.forgeId;
            });

            if (forge != null)
            {
                forge.UpdateForge(packet);
            }
            else
            {
                forge = new ClanForgeInfo(packet);
                forgeInfos.Add(forge);

                if (OnClanForgeInfoEntry != null)
                {
                    OnClanForgeInfoEntry(forge);
                }
            }
        }

        /// <summary>
        /// Gold, item and status changes need the forge to exist already; otherwise they are
        /// dropped.
        /// </summary>
        public void UpdateForgeGold(int forgeId, int newDonatedGold)
        {
            var forge = forgeInfos.FirstOrDefault(info => info.forgeId == forgeId);
            if (forge != null)
            {
                forge.UpdateGold(newDonatedGold);
            }
        }

        public void UpdateForgeItem(int forgeId, short itemId, int itemCount)
        {
            var forge = forgeInfos.FirstOrDefault(info => info.forgeId == forgeId);
            if (forge != null)
            {
                forge.UpdateItem(itemId, itemCount);
            }
        }

        public void UpdateForgeStatus(int forgeId, ClanItemForgeStatus newStatus)
        {
            var forge = forgeInfos.FirstOrDefault(info => info.forgeId == forgeId);
            if (forge != null)
            {
                forge.UpdateForgeStatus(newStatus);
            }
        }

        /// <summary>
        /// The first equipped hat forge is unequipped before the one with productId hatId is
        /// equipped. If hatId matches no hat forge the old hat stays unequipped; if it is the hat
        /// already worn, it is unequipped and equipped again.
        /// </summary>
        public void EquipHat(short hatId)
        {
            var forge = forgeInfos.FirstOrDefault(info => (info.productType == ClanItemForgeType.HAT) && info.IsEquipped);
            if (forge != null)
            {
                forge.Unequip();
            }

            forge = forgeInfos.FirstOrDefault(info => (info.productType == ClanItemForgeType.HAT) && info.productId == hatId);
            if (forge != null)
            {
                forge.Equip();
            }
        }


        /// <summary>
        /// Stores nothing; each index is sent to listeners with its value, e.g. {1, 2, 3} fires
        /// (0,1), (1,2), (2,3). An empty array or no subscriber does nothing.
        /// </summary>
        public void UpdateQuestSlot(sbyte[] questSlotsByClanLvl)
        {
            for (int i = 0; i < questSlotsByClanLvl.Length; i++)
            {
                if (OnClanQuestSlotEntry != null)
                {
                    OnClanQuestSlotEntry(i, questSlotsByClanLvl[i]);
                }
            }
        }

        /// <summary>
        /// The list index stands for the slot. A slotId below the count updates that quest; any
        /// other value appends, so the new quest lands at index Count. With an empty list, slots 0
        /// then 1 end up at indices 0 and 1, while a first packet for slot 2 would be stored at
        /// index 0.
        /// </summary>
        public void UpdateQuest(SM_CLAN_QUEST_INFO packet)
        {
            if (packet.slotId < clanQuests.Count)
            {
                clanQuests[packet.slotId].SetQuestInfo(packet);
            }
            else
            {
                var quest = new ClanQuest();
                quest.SetQuestInfo(packet);
                clanQuests.Add(quest);

                if (OnClanQuestEntry != null)
                {
                    OnClanQuestEntry(quest);
                }
            }
        }

        /// <summary>
        /// Progress for a slot that has not yet received its full info packet is dropped.
        /// </summary>
        public void UpdateQuest(SM_CLAN_QUEST_UPDATE packet)
        {
            if (packet.slotId < clanQuests.Count)
            {
                clanQuests[packet.slotId].UpdateQuest(packet);
            }
        }
    }
}
