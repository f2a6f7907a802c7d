/*
 * Keeps the client's view of the player's clan in step with the server and sends the player's clan
 * actions to it. Once OnInitialized registers the [PacketListener] methods with Server.INSTANCE,
 * each incoming SM_ packet is passed to the shared clanInfo model, to player data, to a localized
 * popup, or to a C# event that screens subscribe to. Long lists go through
 * UnityTaskManager.ExecuteInBatches, and some of them raise a data-less completion event later
 * through AddTask, after the entries are stored. Clan invitations are queued and shown one at a
 * time, only in the lobby and only while the player has no clan. The public send methods build CM_
 * packets and change no local state; some of them also log an analytics event.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Calleza.Enums;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Calleza.Packets;
using EatMe.Scripts.Util;
using EatMe.Config;
using EatMe.GameState;
using EatMe.GameData;
using EatMe.Analytics;
using BranoVex.Util.TaskManager;
using UnityEngine.UI;
using EatMe.Scripts.GameData;
using SmartLocalization;
using Debug = BranoVex.Util.Debug;

namespace EatMe.Clans
{
    /// <summary>
    /// Reached as ClansService.Instance through the Singleton base. The three collections below are
    /// assigned only in OnInitialized, so every handler that touches them relies on that hook
    /// having run.
    /// </summary>
    public class ClansService : Singleton<ClansService>
    {
        /// <summary>
        /// Shared clan model that almost every handler writes into. It is public so screens can
        /// read it directly. Leaving or being kicked empties it with ClearClan; the object itself
        /// is never replaced after OnInitialized.
        /// </summary>
        public ClanInfoPD clanInfo;
        /// <summary>
        /// Invitations waiting to be shown, oldest first. OnGameStateUpdated shows and removes the
        /// head entry, and drops the whole list once the player has a clan.
        /// </summary>
        private List<ClanInvitationPD> invitationPDs;
        /// <summary>
        /// Message ids from SM_NEWEST_CHAT_MESSAGE_ID, appended in arrival order with no duplicate
        /// check. Only a successful leave clears it.
        /// </summary>
        private List<int> newestChatMsgIds;
        /// <summary>
        /// Pending join request count as last reported by the server. Each packet overwrites it
        /// rather than adding to it, and a successful leave resets it to zero.
        /// </summary>
        private int peddingJoinRequestCount;

        #region Event
        /// <summary>
        /// Every event here is raised behind a null check, so having no subscribers is harmless.
        /// The parameterless batch events carry no data, so subscribers must read what they need
        /// from clanInfo.
        /// </summary>
        public event Action<SM_CLAN_SEARCH_RESULT> ClanSearchResultReceived;
        public event Action<SM_CLAN_CREATION_SETTINGS> ClanCreationSettingsReceived;
        public event Action<SM_UNLOCKED_HATS> HatsReceived;
        public event Action OnBatchOfChatMsgReceived;
        public event Action OnBatchOfBuffsReceived;
        public event Action OnBatchOfForgeReceived;
        public event Action OnBatchOfMembersReceived;
        public event Action OnNextClanLevelInfoReceived;
        public event Action OnBatchOfQuestReceived;
        /// <summary>
        /// Receives the online member count minus one; OnReceivedClansMemberOnlineCount shows how
        /// it is derived.
        /// </summary>
        public event Action<int> OnClanSmallNotificationUpdated;
        #endregion

        /// <summary>
        /// The collections are created before the listeners are registered, so they already exist
        /// when any handler runs. The game state subscription lets queued invitations appear as
        /// soon as the client reaches the lobby.
        /// </summary>
        protected override void OnInitialized()
        {
            clanInfo = new ClanInfoPD();
            invitationPDs = new List<ClanInvitationPD>();
            newestChatMsgIds = new List<int>();

            Server.INSTANCE.RegisterPacketListeners(this);

            GameStateService.Instance.OnGameStateUpdated += OnGameStateUpdated;
        }

        /// <summary>
        /// Shows at most one queued invitation per call. Outside LOBBY it returns at once, so
        /// invitations that arrive during a match wait in the list. For example, with three
        /// invitations queued in the lobby, one popup opens and two remain. The popup's Closed
        /// callback calls this method again, which is how the next one is shown.
        /// </summary>
        void OnGameStateUpdated(Calleza.Enums.GameState state)
        {
            if(state != Calleza.Enums.GameState.LOBBY) return;

            // Tested before the count, so a player who gained a clan while invitations were
            // waiting has them discarded rather than shown.
            if(GameDataContainer.PlayerData.HasClan)
            {
                invitationPDs.Clear();
            }

            if (invitationPDs.Count > 0)
            {
                // The entry is removed only after HandleClanInvitation has captured it. The popup
                // callbacks hold their own reference to the data, so removing it from the list
                // does not affect them.
                HandleClanInvitation(invitationPDs.First());
                invitationPDs.RemoveAt(0);
            }
        }

        /// <summary>
        /// Passes the count through unchanged; any adjustment to it is made by the caller.
        /// </summary>
        protected void BoardcastUpdateSmallNotification(int clanSmallNotificationCount)
        {
            if (OnClanSmallNotificationUpdated != null)
            {
                OnClanSmallNotificationUpdated(clanSmallNotificationCount);
            }
        }

        #region Local
        /// <summary>
        /// Looks up a stored read flag in PlayerPrefs. The key is ChatMsgType.MSG and the message
        /// id joined by an underscore, so each message id gets its own key.
        /// </summary>
        protected bool IsMsgReaded(int msgId)
        {
            var key = string.Format("{0}_{1}", ChatMsgType.MSG, msgId);
            var readed = false;

            // A missing key returns the empty default, which bool.TryParse rejects. Missing or
            // unparsable entries therefore leave readed false, so the message counts as unread and
            // no exception is thrown.
            bool.TryParse(PlayerPrefs.GetString(key, string.Empty), out readed);

            return readed;
        }
        #endregion

        #region Quest
        [PacketListener]
        void OnReceivedClanQuestSlotSetting(SM_CLAN_QUESTS_SETTINGS packet)
        {
            clanInfo.UpdateQuestSlot(packet.questSlotUnlockLvl);
        }

        [PacketListener]
        void OnReceivedClanQuestUpdate(SM_CLAN_QUEST_UPDATE packet)
        {
            clanInfo.UpdateQuest(packet);
        }

        /// <summary>
        /// The single-quest update packet only changes the model. The full quest info also raises
        /// OnBatchOfQuestReceived, through AddTask with 1000, after UpdateQuest has already run.
        /// </summary>
        [PacketListener]
        void OnReceivedClanQuestInfo(SM_CLAN_QUEST_INFO packet)
        {
            clanInfo.UpdateQuest(packet);

            MonoSingleton<UnityTaskManager>.Instance.AddTask(() =>
            {
                if (OnBatchOfQuestReceived != null)
                {
                    OnBatchOfQuestReceived();
                }
            }, 1000);
        }
        #endregion

        #region Clan Level
        /// <summary>
        /// Gold and item donations toward the next level update clanInfo in place and raise no
        /// event. Screens see them only when they next read the model.
        /// </summary>
        [PacketListener]
        void OnReceivedClanNextLevelGoldUpdate(SM_NEXT_CLAN_LEVEL_GOLD_UPDATE packet)
        {
            clanInfo.UpdateLevelGold(packet.newDonatedGold);
        }

        [PacketListener]
        void OnReceivedClanLevel(SM_CLAN_LEVEL packet)
        {
            clanInfo.UpdateLevel(packet.clanLevel);
        }

        /// <summary>
        /// Follows the same pattern as quest info: the model is updated at once, and
        /// OnNextClanLevelInfoReceived is raised later by an AddTask scheduled with 1000.
        /// </summary>
        [PacketListener]
        void OnReceivedClanNextLevelInfo(SM_NEXT_CLAN_LEVEL_INFO packet)
        {
            clanInfo.UpdateLevelInfo(packet);

            MonoSingleton<UnityTaskManager>.Instance.AddTask(() =>
            {
                if (OnNextClanLevelInfoReceived != null)
                {
                    OnNextClanLevelInfoReceived();
                }
            }, 1000);
        }

        [PacketListener]
        void OnReceivedClanNextLevelItemUpdate(SM_NEXT_CLAN_LEVEL_ITEM_UPDATE packet)
        {
            clanInfo.UpdateLevelItem(packet.itemId, packet.newDonatedItemCnt);
        }
        #endregion

        #region State

        /// <summary>
        /// The full stats packet and the incremental update both go to clanInfo.UpdateStats. The
        /// compiler picks the overload from the packet type.
        /// </summary>
        [PacketListener]
        void OnReceivedClanStats(SM_CLAN_STATS packet)
        {
            Debug.Log("Statistics Received.");

            clanInfo.UpdateStats(packet);
        }

        [PacketListener]
        void OnReceivedClanStatsUpdate(SM_CLAN_STATS_UPDATE packet)
        {
            Debug.Log("Statistics Update Received.");

            clanInfo.UpdateStats(packet);
        }

        /// <summary>
        /// This setting is not kept in clanInfo. The number of games before clans unlock is written
        /// as a player preference through ConfigService under BATTLE_COUNT_TO_UNLOCK_CLANS.
        /// </summary>
        [PacketListener]
        void OnReceivedClanSetting(SM_CLAN_SETTINGS packet)
        {
            MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.BATTLE_COUNT_TO_UNLOCK_CLANS, packet.clansUnlockedAfterGames);
        }
        #endregion

        #region Event Log
        /// <summary>
        /// Each entry goes to AddEventLog through ExecuteInBatches, with 10 and a label. Unlike the
        /// buff, forge, member and chat lists, no completion callback is passed, so no event
        /// announces that the log is complete.
        /// </summary>
        [PacketListener]
        void OnReceivedClanEventLog(SM_CLAN_EVENT_LOG packet)
        {
            Debug.LogFormat("Event Log Received. (Length: {0})", packet.events.Length);

            MonoSingleton<UnityTaskManager>.Instance.ExecuteInBatches(packet.events.ToList(), (e) =>
            {
                clanInfo.AddEventLog(e);
            }, 10, "SM_CLAN_EVENT_LOG");
        }

        /// <summary>
        /// A single new entry is added right away, outside the batching used for the full log.
        /// </summary>
        [PacketListener]
        void OnReceivedClanNewEventLogEntry(SM_NEW_CLAN_EVENT_LOG_ENTRY packet)
        {
            Debug.LogFormat("New Event Log Received.");

            clanInfo.AddEventLog(packet.entry);
        }
        #endregion

        #region Description
        [PacketListener]
        void OnReceivedClanDescription(SM_CLAN_DESCRIPTION packet)
        {
            UnityEngine.Debug.LogFormat("Clan Description Received (Value: {0})", packet.description);

            clanInfo.UpdateDescription(packet.description);
        }
        #endregion

        #region Announcement
        [PacketListener]
        void OnReceivedClanAnnouncement(SM_CLAN_ANNOUNCEMENT packet)
        {
            clanInfo.UpdateAnnouncement(packet.announcement);
        }

        [PacketListener]
        void OnReceivedClanChangeAnnouncementResult(SM_CHANGE_CLAN_ANNOUNCEMENT_RESULT packet)
        {
            Debug.LogFormat("OnReceivedClanChangeAnnouncementResult : {0}", packet.result);
        }
        #endregion

        #region Visibility
        [PacketListener]
        void OnReceivedClanTrophiesCount(SM_CLAN_TROPHIES_COUNT packet)
        {
            clanInfo.UpdateTrophiesCount(packet.trophies);
        }

        [PacketListener]
        void OnReceivedClanVisibilitySettings(SM_CLAN_VISIBILITY_SETTINGS packet)
        {
            Debug.LogFormat("Visibility Settings Received. (Value: {0})", packet.clanVisibility);

            clanInfo.UpdateVisibilitySetting(packet.clanVisibility);
        }

        /// <summary>
        /// The popup text key is a fixed prefix followed by the formatted result value. Every
        /// possible result therefore needs its own localized entry under
        /// Clan_Visibility_Modification_Message_.
        /// </summary>
        [PacketListener]
        void OnVisibilitySettingsChangeResultReceived(SM_VISIBILITY_SETTINGS_CHANGE_RESULT packet)
        {
            Debug.LogFormat("Visibility Settings Change Result Received. (Value: {0})", packet.result);

            var subject = LanguageManager.Instance.GetTextValue("Clan_Visibility_Modification_Subject");
            var text = LanguageManager.Instance.GetTextValue(string.Format("Clan_Visibility_Modification_Message_{0}", packet.result));

            PopupController<GenericPopupController>.Instance.ShowMessage(subject, text, string.Empty, null);
        }
        #endregion

        #region Buffs
        /// <summary>
        /// Each buff is applied to clanInfo by ExecuteInBatches. The final callback then schedules
        /// OnBatchOfBuffsReceived through AddTask with 1000, so the event comes only after the
        /// batching has run its completion step.
        /// </summary>
        [PacketListener]
        void OnReceivedClanBuffList(SM_CLAN_BUFF_LIST packet)
        {
            MonoSingleton<UnityTaskManager>.Instance.ExecuteInBatches(packet.buffs.ToList(), (buff) =>
            {
                clanInfo.UpdateBuffs(buff);
            }, 10, "SM_CLAN_BUFF_LIST", () =>
            {
                MonoSingleton<UnityTaskManager>.Instance.AddTask(() =>
                {
                    if (OnBatchOfBuffsReceived != null)
                    {
                        OnBatchOfBuffsReceived();
                    }
                }, 1000);
            });
        }

        /// <summary>
        /// Activation stores the server's timestamp together with the buff id. Deactivation, below,
        /// passes only the id.
        /// </summary>
        [PacketListener]
        void OnReceivedClanBuffActivated(SM_CLAN_BUFF_ACTIVATED packet)
        {
            clanInfo.ActivateBuffs(packet.buffId, packet.activationTimestamp);
        }

        [PacketListener]
        void OnReceivedClanBuffDeactivated(SM_CLAN_BUFF_DEACTIVATED packet)
        {
            // The packet's id is cast to short before the call. In the default unchecked context,
            // an id outside the short range would wrap instead of throwing.
            clanInfo.DeactivateBuffs((short)packet.buffId);
        }

        [PacketListener]
        void OnReceivedClanBuffUpdateDonation(SM_CLAN_BUFF_UPDATE_DONATION packet)
        {
            Debug.Log("OnReceivedClanBuffUpdateDonation");

            clanInfo.DonateGoldForBuff(packet.buffId, packet.newDonatedGold);
        }

        [PacketListener]
        void OnReceivedClanBuffUpdateUnlock(SM_CLAN_BUFF_UPDATE_UNLOCK packet)
        {
            clanInfo.UnlcokBuff(packet.buffId);
        }
        #endregion

        #region Clan Creation
        /// <summary>
        /// The failure reason is appended to Clan_Creation_Failed_Message_ to pick the text. Player
        /// clan data is left untouched.
        /// </summary>
        [PacketListener]
        void OnReceivedClanCreationFailed(SM_CLAN_CREATION_FAILED packet)
        {
            Debug.Log("ClanCreationFailed Received");

            var subject = LanguageManager.Instance.GetTextValue("Clan_Error_Subject");
            var text = LanguageManager.Instance.GetTextValue(string.Format("Clan_Creation_Failed_Message_{0}", packet.reason));

            PopupController<GenericPopupController>.Instance.ShowMessage(subject, text, string.Empty, null);
        }

        /// <summary>
        /// The packet is relayed unchanged and nothing is stored. A screen that subscribes after
        /// the packet arrives misses it and has to call RequestSetting again.
        /// </summary>
        [PacketListener]
        void OnReceivedClanCreationSettings(SM_CLAN_CREATION_SETTINGS packet)
        {
            Debug.Log("ClanCreationSettings Received");

            if (ClanCreationSettingsReceived != null)
            {
                ClanCreationSettingsReceived(packet);
            }
        }

        /// <summary>
        /// The true passed to SetClan is the same flag OnClanLeaderChanged fills from
        /// packet.leader, so the creator is recorded as leader. The popup is shown before the clan
        /// is recorded.
        /// </summary>
        [PacketListener]
        void OnReceivedClanCreationSuccess(SM_CLAN_CREATION_SUCCEEDED packet)
        {
            Debug.Log("ClanCreationSucceed Received");

            {
                var subject = LanguageManager.Instance.GetTextValue("Clan_Creation_Succeed_Subject");
                var text = LanguageManager.Instance.GetTextValue("Clan_Creation_Succeed_Message");

                PopupController<GenericPopupController>.Instance.ShowMessage(subject, text, null, null);
            }

            PlayerGameDataService.Instance.SetClan(packet.clanId, packet.clanName, true);
        }
        #endregion

        #region Forge
        /// <summary>
        /// Updates clanInfo and sends a SELECT_HAT analytics event with the hat id. OnHatEquipped
        /// further down is also a listener for SM_EQUIPPED_CLAN_HAT; it writes the id to
        /// PlayerData.HatId.
        /// </summary>
        [PacketListener]
        void OnReceivedClanEquippedHat(SM_EQUIPPED_CLAN_HAT packet)
        {
            Debug.LogFormat("Hat Equipped. (Hat - ID: {0})", packet.hatId);

            clanInfo.EquipHat(packet.hatId);

            AnalyticsService.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.SELECT_HAT, packet.hatId);
        }

        /// <summary>
        /// Uses the same batching and delayed completion event as the buff list, here with
        /// UpdateForge and OnBatchOfForgeReceived.
        /// </summary>
        [PacketListener]
        void OnReceivedClanForgeInfo(SM_CLAN_FORGE_INFO packet)
        {
            MonoSingleton<UnityTaskManager>.Instance.ExecuteInBatches(packet.items.ToList(), (item) =>
            {
                clanInfo.UpdateForge(item);
            }, 10, "SM_CLAN_FORGE_INFO", ()=>
            {
                MonoSingleton<UnityTaskManager>.Instance.AddTask(() =>
                {
                    if (OnBatchOfForgeReceived != null)
                    {
                        OnBatchOfForgeReceived();
                    }
                }, 1000);
            });
        }

        /// <summary>
        /// The three forge updates that follow each change one forge entry by forgeId, covering
        /// donated gold, an ingredient count and the status. None of them raises an event.
        /// </summary>
        [PacketListener]
        void OnReceivedClanForgeItemGoldUpdate(SM_CLAN_FORGE_ITEM_GOLD_UPDATE packet)
        {
            clanInfo.UpdateForgeGold(packet.forgeId, packet.newDonatedGold);
        }

        [PacketListener]
        void OnReceivedClanForgeItemIngredientUpdate(SM_CLAN_FORGE_ITEM_INGREDIENT_UPDATE packet)
        {
            clanInfo.UpdateForgeItem(packet.forgeId, packet.ingredientId, packet.newDonatedCount);
        }

        [PacketListener]
        void OnReceivedClanForgeItemStatusUpdate(SM_CLAN_FORGE_ITEM_STATUS_UPDATE packet)
        {
            clanInfo.UpdateForgeStatus(packet.forgeId, packet.newStatus);
        }
        #endregion

        #region Clan Member
        /// <summary>
        /// Result of the player's own invite. The result value picks the message key suffix, and no
        /// clan state changes.
        /// </summary>
        [PacketListener]
        void OnReceivedClanInvitePlayerResult(SM_INVITE_PLAYER_RESULT packet)
        {
            UnityEngine.Debug.LogFormat("Clan Invite Player Result Received. (Result: {0})", packet.result);

            var subject = LanguageManager.Instance.GetTextValue("Clan_Invitation_Sent_Subject");
            var text = LanguageManager.Instance.GetTextValue(string.Format("Clan_Invitation_Sent_Message_{0}", packet.result));

            PopupController<GenericPopupController>.Instance.ShowMessage(subject, text, string.Empty, null);
        }

        /// <summary>
        /// Appends every listed invitation without checking for entries already queued. It then
        /// reruns the lobby check with the current state, so the first one can be shown at once if
        /// the player is in the lobby without a clan.
        /// </summary>
        [PacketListener]
        void OnReceivedClanInvitationList(SM_CLAN_INVITATIONS_LIST packet)
        {
            UnityEngine.Debug.LogFormat("Clan Invitation List Received. (Length: {0})", packet.invitations.Length);

            System.Array.ForEach(packet.invitations, pd =>
            {
                invitationPDs.Add(pd);
            });

            OnGameStateUpdated(GameStateService.Instance.CurrentState);
        }

        /// <summary>
        /// Handles a single invitation the same way as the list: queue it, then try to show it
        /// immediately.
        /// </summary>
        [PacketListener]
        void OnReceivedNewClanInvitation(SM_NEW_CLAN_INVITATION packet)
        {
            UnityEngine.Debug.LogFormat("New Clan Invitation Received. (Clan - ID: {0}, Name: {1})", packet.invitation.id, packet.invitation.name);

            invitationPDs.Add(packet.invitation);

            OnGameStateUpdated(GameStateService.Instance.CurrentState);
        }

        /// <summary>
        /// Queues the invitation popup, fills it with this invitation and sets its three callbacks.
        /// Each callback is assigned with =, so it replaces whatever an earlier invitation left
        /// there. Accepting or declining sends the matching CM_ packet for this clan id. Closing
        /// reruns the lobby check, so the next queued invitation, if any, follows.
        /// </summary>
        void HandleClanInvitation(ClanInvitationPD data)
        {
            UnityEngine.Debug.LogFormat("Handle Clan Invitation. (Clan - ID: {0}, Name: {1})", data.id, data.name);

            PopupController<ClanInvitationPopupController>.Instance.QueueShow();
            PopupController<ClanInvitationPopupController>.Instance.Apply(data);
            PopupController<ClanInvitationPopupController>.Instance.Accepted = () => { AcceptClanInvitation(data.id); };
            PopupController<ClanInvitationPopupController>.Instance.Declined = () => { RejectInvitation(data.id); };
            PopupController<ClanInvitationPopupController>.Instance.Closed = () => {
                OnGameStateUpdated(GameStateService.Instance.CurrentState);
            };
        }

        /// <summary>
        /// The failure reason uses the Clan_Join_Failed_Message_ prefix, which
        /// OnReceivedClanJoinFailed also uses.
        /// </summary>
        [PacketListener]
        void OnReceivedClanInvitationAcceptFailed(SM_ACCEPT_CLAN_INVITATION_FAILED packet)
        {
            UnityEngine.Debug.LogFormat("Clan Invitation Accept Failed Received. (Reason: {0})", packet.reason);

            var subject = LanguageManager.Instance.GetTextValue("Clan_Error_Subject");
            var text = LanguageManager.Instance.GetTextValue(string.Format("Clan_Join_Failed_Message_{0}", packet.reason));

            PopupController<GenericPopupController>.Instance.ShowMessage(subject, text, string.Empty, null);
        }

        /// <summary>
        /// Like joining an open clan, accepting an invitation records the player as not leader. The
        /// JOIN_CLAN analytics event is sent before SetClan runs.
        /// </summary>
        [PacketListener]
        void OnReceivedClanInvitationAcceptSuccess(SM_ACCEPT_CLAN_INVITATION_SUCCESS packet)
        {
            UnityEngine.Debug.LogFormat("Clan Invitation Accept Succeed Received. (Clan - ID: {0}, Name: {1})", packet.clanId, packet.clanName);

            {
                var subject = LanguageManager.Instance.GetTextValue("Clan_Invitation_Accept_Succeed_Subject");
                var text = LanguageManager.Instance.GetTextValue("Clan_Invitation_Accept_Succeed_Message");

                PopupController<GenericPopupController>.Instance.ShowMessage(subject, text, string.Empty, null);
            }

            AnalyticsService.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.JOIN_CLAN);

            PlayerGameDataService.Instance.SetClan(packet.clanId, packet.clanName, false);
        }

        /// <summary>
        /// This handler and the next two each change one field of the member with this player id in
        /// clanInfo: last online time, leader role or trophies.
        /// </summary>
        [PacketListener]
        void OnReceivedClansMemberUpdateLastOnline(SM_CLAN_MEMBER_UPDATE_ONLINE packet)
        {
            Debug.LogFormat("Update Member Last Online Time Received. (Player - ID: {0}, Last Online Timestamp - Value: {1})", packet.playerId, packet.lastOnlineTimestamp);

            clanInfo.UpdateMemberLastOnline(packet.playerId, packet.lastOnlineTimestamp);
        }

        [PacketListener]
        void OnReceivedClansMemberUpdateRole(SM_CLAN_MEMBER_UPDATE_ROLE packet)
        {
            Debug.LogFormat("Update Member Role Received. (Player - ID: {0}, IsLeader - Value: {1})", packet.playerId, packet.isLeader);

            clanInfo.UpdateMemberLeaderRole(packet.playerId, packet.isLeader);
        }

        [PacketListener]
        void OnReceivedClansMemberUpdateTrophies(SM_CLAN_MEMBER_UPDATE_TROPHIES packet)
        {
            Debug.LogFormat("Update Member Trophies Received. (Player - ID: {0}, Trophies - Value: {1})", packet.playerId, packet.trophies);

            clanInfo.UpdateMemberTrophies(packet.playerId, packet.trophies);
        }
        
        /// <summary>
        /// Members go through UpdateMember in batches, followed by a delayed
        /// OnBatchOfMembersReceived. SM_NEW_CLAN_MEMBER uses the same UpdateMember call, so list
        /// entries and newcomers share one path.
        /// </summary>
        [PacketListener]
        void OnReceivedClansMemberList(SM_CLAN_MEMBERS_LIST packet)
        {
            UnityEngine.Debug.LogFormat("Clan Member List Received. (Length: {0})", packet.members.Length);

            MonoSingleton<UnityTaskManager>.Instance.ExecuteInBatches(packet.members.ToList(), (member) =>
            {
                clanInfo.UpdateMember(member);
            }, 10, "SM_CLAN_MEMBERS_LIST", ()=>
            {
                MonoSingleton<UnityTaskManager>.Instance.AddTask(() =>
                {
                    if (OnBatchOfMembersReceived != null)
                    {
                        OnBatchOfMembersReceived();
                    }
                }, 1000);
            });
        }

        /// <summary>
        /// Stores online and total in clanInfo, then broadcasts online minus one with no clamping.
        /// For example, 5 online sends 4, and an online count of 0 would send -1.
        /// </summary>
        [PacketListener]
        void OnReceivedClansMemberOnlineCount(SM_CLAN_MEMBERS_ONLINE_COUNT packet)
        {
            clanInfo.UpdateOnlineCount(packet.online, packet.total);

            BoardcastUpdateSmallNotification(packet.online - 1);
        }

        /// <summary>
        /// Removes the member with this player id from clanInfo.
        /// </summary>
        [PacketListener]
        void OnReceivedClanRemoveMember(SM_REMOVE_CLAN_MEMBER packet)
        {
            Debug.LogFormat("Remove Clan Member Received. (Player - ID: {0})", packet.playerId);

            clanInfo.RemoveMember(packet.playerId);
        }

        #region Leaving
        /// <summary>
        /// The popup is shown for every result, but local state is reset only on SUCCESS. In that
        /// case player data gets clan id 0, an empty name and leader false, the model is emptied,
        /// and the chat id list and pending request count are reset.
        /// </summary>
        [PacketListener]
        void OnReceivedClanLeaveResult(SM_LEAVE_CLAN_RESULT packet)
        {
            Debug.LogFormat("Leaving Clan Result Received. (Result: {0})", packet.result);

            var subject = LanguageManager.Instance.GetTextValue("Clan_Leave_Subject");
            var text = LanguageManager.Instance.GetTextValue(string.Format("Clan_Leave_Message_{0}", packet.result));

            PopupController<GenericPopupController>.Instance.ShowMessage(subject, text, null, null);

            if (packet.result == LeaveClanResult.SUCCESS)
            {
                PlayerGameDataService.Instance.SetClan(0, string.Empty, false);

                clanInfo.ClearClan();

                newestChatMsgIds.Clear();

                peddingJoinRequestCount = 0;
            }
        }
        #endregion

        #region Kicking
        /// <summary>
        /// Only a popup keyed by the result is shown; clanInfo is not changed here.
        /// </summary>
        [PacketListener]
        void OnReceivedClanKickMemberResult(SM_KICK_CLAN_MEMBER_RESULT packet)
        {
            Debug.LogFormat("Kick Member Result Received. (Result: {0})", packet.result);

            var subject = LanguageManager.Instance.GetTextValue("Clan_Kick_Member_Subject");
            var text = LanguageManager.Instance.GetTextValue(string.Format("Clan_Kick_Member_Message_{0}", packet.result));

            PopupController<GenericPopupController>.Instance.ShowMessage(subject, text, string.Empty, null);
        }
        #endregion

        #region Joining
        [PacketListener]
        void OnReceivedClanNewMember(SM_NEW_CLAN_MEMBER packet)
        {
            Debug.LogFormat("New Clan Member Received. (Member - Name: {0})", packet.newMemberInfo.playerName);

            clanInfo.UpdateMember(packet.newMemberInfo);
        }
        
        /// <summary>
        /// Keeps the clan id and name already in PlayerData and rewrites only the leader flag from
        /// packet.leader. That flag also chooses between the two fixed message keys.
        /// </summary>
        [PacketListener]
        void OnClanLeaderChanged(SM_CLAN_LEADER_CHANGED packet)
        {
            Debug.LogFormat("Clan Leader Changed. (IsLeader: {0})", packet.leader);

            var id = GameDataContainer.PlayerData.clanId;
            var name = GameDataContainer.PlayerData.clanName;

            PlayerGameDataService.Instance.SetClan(id, name, packet.leader);

            {
                var subject = LanguageManager.Instance.GetTextValue("Clan_Leader_Changed_Subject");
                var text = LanguageManager.Instance.GetTextValue(packet.leader ? "Clan_Leader_Changed_Message_True" : "Clan_Leader_Changed_Message_False");

                PopupController<GenericPopupController>.Instance.ShowMessage(subject, text, string.Empty, null);
            }
        }

        /// <summary>
        /// The message reads PlayerData.clanName before SetClan replaces it with an empty string,
        /// so swapping the two steps would show a blank clan name. Unlike a successful leave, this
        /// path leaves newestChatMsgIds and the pending request count as they are.
        /// </summary>
        [PacketListener]
        void OnKickedOutFromClan(SM_KICKED_OUT_FROM_CLAN packet)
        {
            Debug.Log("You have been kicked out from clan!");

            {
                var subject = LanguageManager.Instance.GetTextValue("Clan_Kicked_Out_Subject");
                var text = string.Format(LanguageManager.Instance.GetTextValue("Clan_Kicked_Out_Message"), GameDataContainer.PlayerData.clanName);

                PopupController<GenericPopupController>.Instance.ShowMessage(subject, text, string.Empty, null);
            }

            PlayerGameDataService.Instance.SetClan(0, string.Empty, false);
            clanInfo.ClearClan();
        }

        /// <summary>
        /// Search results are relayed unchanged to ClanSearchResultReceived and are not stored.
        /// </summary>
        [PacketListener]
        void OnReceivedClanSearchResult(SM_CLAN_SEARCH_RESULT packet)
        {
            Debug.LogFormat("ClanSearchResult Received (Length: {0})", packet.clans.Length);

            if (ClanSearchResultReceived != null)
            {
                ClanSearchResultReceived(packet);
            }
        }

        #region Join
        /// <summary>
        /// Removes the pending request of this player id from clanInfo.
        /// </summary>
        [PacketListener]
        void OnReceivedClanRemoveJoinRequest(SM_REMOVE_CLAN_JOIN_REQUEST packet)
        {
            Debug.LogFormat("Private Clan Remove Join Request Received (PlayerID: {0})", packet.playerId);

            clanInfo.RemoveJoinRequest(packet.playerId);
        }

        /// <summary>
        /// Confirms the player's own request to a private clan with a fixed message. Membership
        /// changes later, through the join handlers.
        /// </summary>
        [PacketListener]
        void OnReceivedClanPlacedJoinRequest(SM_PLACED_CLAN_JOIN_REQUEST packet)
        {
            Debug.LogFormat("Private Clan Join Request Sended (Clan ID: {0}, Clan Name: {1})", packet.clanId, packet.clanName);

            var subject = LanguageManager.Instance.GetTextValue("Clan_Join_Subject");
            var text = LanguageManager.Instance.GetTextValue("Clan_Join_Request_Placed_Message");

            PopupController<GenericPopupController>.Instance.ShowMessage(subject, text, string.Empty, null);
        }

        /// <summary>
        /// Join requests, chat messages and ticket requests all go to clanInfo.UpdateMsg, both one
        /// at a time and in batches.
        /// </summary>
        [PacketListener]
        void OnReceivedClanNewJoinRequest(SM_NEW_CLAN_JOIN_REQUEST packet)
        {
            Debug.LogFormat("Private Clan New Join Request Received (PlayerID: {0})", packet.request.playerId);

            clanInfo.UpdateMsg(packet.request);
        }

        [PacketListener]
        void OnAcceptJoinRequestFailed(SM_ACCEPT_JOIN_REQUEST_FAILED packet)
        {
            Debug.LogFormat("Accept Join Request Failed. (Reason: {0})", packet.reason);

            var subject = LanguageManager.Instance.GetTextValue("Clan_Join_Request_Accept_Failed_Subject");
            var text = LanguageManager.Instance.GetTextValue(string.Format("Clan_Join_Request_Accept_Failed_Message_{0}", packet.reason));

            PopupController<GenericPopupController>.Instance.ShowMessage(subject, text, string.Empty, null);
        }

        /// <summary>
        /// Pending requests are batched with no completion callback, so no event marks the end of
        /// the list.
        /// </summary>
        [PacketListener]
        void OnReceivedClanJoinRequestList(SM_CLAN_JOIN_REQUEST_LIST packet)
        {
            Debug.LogFormat("Private Clan Join Request List Received (Length: {0})", packet.pendingRequests.Length);

            MonoSingleton<UnityTaskManager>.Instance.ExecuteInBatches(packet.pendingRequests.ToList(), (request) =>
            {
                clanInfo.UpdateMsg(request);
            }, 10, "SM_CLAN_JOIN_REQUEST_LIST");
        }
        #endregion

        #region Open Clan Join
        /// <summary>
        /// Joining an open clan records the clan at once, as non-leader. The clan name is then
        /// formatted into the success message.
        /// </summary>
        [PacketListener]
        void OnReceivedClanJoinedOpenClan(SM_JOINED_OPEN_CLAN packet)
        {
            Debug.LogFormat("Public Clan Joined (ID: {0}, Name: {1})", packet.clanId, packet.clanName);

            PlayerGameDataService.Instance.SetClan(packet.clanId, packet.clanName, false);

            var subject = LanguageManager.Instance.GetTextValue("Clan_Join_Succeed_Subject");
            var text = string.Format(LanguageManager.Instance.GetTextValue("Clan_Join_Succeed_Message"), packet.clanName);

            PopupController<GenericPopupController>.Instance.ShowMessage(subject, text, string.Empty, null);
        }
        #endregion
        #endregion

        #region Clan Member Data Subscription
        /// <summary>
        /// Public and private join failures share this handler, and the reason picks the suffix of
        /// the message key.
        /// </summary>
        [PacketListener]
        void OnReceivedClanJoinFailed(SM_JOIN_CLAN_FAILED packet)
        {
            Debug.LogFormat("Public / Private Clan Join Failed (Reason: {0})", packet.reason);

            var subject = LanguageManager.Instance.GetTextValue("Clan_Error_Subject");
            var text = LanguageManager.Instance.GetTextValue(string.Format("Clan_Join_Failed_Message_{0}", packet.reason));

            PopupController<GenericPopupController>.Instance.ShowMessage(subject, text, string.Empty, null);
        }
        #endregion

        #region Clan Chat
        /// <summary>
        /// Overwrites the stored count each time.
        /// </summary>
        [PacketListener]
        void OnReceivedClanJoinRequestCount(SM_PENDING_CLAN_JOIN_REQUESTS_CNT packet)
        {
            peddingJoinRequestCount = packet.pendingJoinRequests;
        }

        /// <summary>
        /// Chat history is batched into UpdateMsg, and the final callback schedules
        /// OnBatchOfChatMsgReceived through AddTask with 1000.
        /// </summary>
        [PacketListener]
        void OnReceivedClanChatMsgList(SM_CHAT_MESSAGES_LIST packet)
        {
            Debug.LogFormat("OnReceivedClanChatMsgList");

            MonoSingleton<UnityTaskManager>.Instance.ExecuteInBatches(packet.messages.ToList(), (msg) =>
            {
                clanInfo.UpdateMsg(msg);
            }, 10, "SM_CHAT_MESSAGES_LIST", () =>
            {
                MonoSingleton<UnityTaskManager>.Instance.AddTask(() =>
                {
                    if (OnBatchOfChatMsgReceived != null)
                    {
                        OnBatchOfChatMsgReceived();
                    }
                }, 1000);
            });
        }

        /// <summary>
        /// A single live message is applied immediately and raises no event.
        /// </summary>
        [PacketListener]
        void OnReceivedClanNewChatMsg(SM_NEW_CHAT_MESSAGE packet)
        {
            Debug.LogFormat("OnReceivedClanNewChatMsg : {0}", packet.message);

            clanInfo.UpdateMsg(packet.message);
        }
        #endregion

        #region Ticket
        /// <summary>
        /// Removes the ticket request of this player id from clanInfo.
        /// </summary>
        [PacketListener]
        void OnReceivedClanRemoveTicketRequest(SM_REMOVE_TICKET_REQUEST packet)
        {
            Debug.LogFormat("OnReceivedClanRemoveTicketRequest : {0}", packet.playerId);

            clanInfo.RemoveTicketRequest(packet.playerId);
        }

        /// <summary>
        /// Ticket requests are batched into UpdateMsg with no completion event. Single new or
        /// updated requests below are applied directly.
        /// </summary>
        [PacketListener]
        void OnReceivedClanTicketRequestList(SM_TICKET_REQUEST_LIST packet)
        {
            MonoSingleton<UnityTaskManager>.Instance.ExecuteInBatches(packet.requests.ToList(), (msg) =>
            {
                clanInfo.UpdateMsg(msg);
            }, 10, "SM_TICKET_REQUEST_LIST");
        }

        [PacketListener]
        void OnReceivedClanTicketRequestUpdate(SM_TICKET_REQUEST_UPDATE packet)
        {
            Debug.LogFormat("OnReceivedClanTicketRequestUpdate : {0}", packet.updatedTicketRequest.playerId);
            
            clanInfo.UpdateMsg(packet.updatedTicketRequest);
        }

        [PacketListener]
        void OnReceivedClanNewTicketRequest(SM_NEW_TICKET_REQUEST packet)
        {
            Debug.LogFormat("OnReceivedClanNewTicketRequest : {0}", packet.request.playerId);

            clanInfo.UpdateMsg(packet.request);
        }

        /// <summary>
        /// Both ticket results are only logged; no popup or state change follows.
        /// </summary>
        [PacketListener]
        void OnReceivedClanDonateTicketResult(SM_DONATE_TICKET_RESULT packet)
        {
            Debug.LogFormat("Donate Ticket to {0} , Result : {1}", packet.receivingPlayerName, packet.result);
        }

        [PacketListener]
        void OnReceivedClanRequestTicketResult(SM_REQUEST_TICKET_FROM_CLAN_RESPONSE packet)
        {
            Debug.LogFormat("OnReceivedClanRequestTicketResult : {0}", packet.result);
        }

        #endregion

        #region
        /// <summary>
        /// Appends every id received, including repeats.
        /// </summary>
        [PacketListener]
        void OnReceivedNewestChatMsgId(SM_NEWEST_CHAT_MESSAGE_ID packet)
        {
            newestChatMsgIds.Add(packet.messageId);
        }
        #endregion

        #region
        /// <summary>
        /// Relays the hat lists unchanged to HatsReceived; nothing is cached here.
        /// </summary>
        [PacketListener]
        void OnHatsReceived(SM_UNLOCKED_HATS packet)
        {
            Debug.LogFormat("Hats Received. (Total: {0}, Unlocked: {1})", packet.hatIds.Length, packet.unlockedHatIds.Length);

            if (HatsReceived != null)
            {
                HatsReceived(packet);
            }
        }

        /// <summary>
        /// Writes the equipped hat id straight into player data. clanInfo is updated by
        /// OnReceivedClanEquippedHat for the same packet type.
        /// </summary>
        [PacketListener]
        void OnHatEquipped(SM_EQUIPPED_CLAN_HAT packet)
        {
            Debug.LogFormat("Hat Equipped. (Hat - ID: {0})", packet.hatId);

            GameDataContainer.PlayerData.HatId = packet.hatId;
        }
        #endregion

        #endregion

        #region Send
        /// <summary>
        /// None of the send methods below waits for a reply or changes local state; local state
        /// changes only in the listeners above. Here ACCEPT_CLAN_INVITE is logged on sending,
        /// whether or not the join later succeeds.
        /// </summary>
        public void AcceptClanInvitation(long clanId)
        {
            Server.INSTANCE.SendPacket(new CM_ACCEPT_CLAN_INVITATION() { clanId = clanId });

            AnalyticsService.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.ACCEPT_CLAN_INVITE);
        }

        /// <summary>
        /// One packet carries both answers: accepted true or false for the request of the given
        /// player.
        /// </summary>
        public void ReplyJoinRequest(long playerId, bool accepted)
        {
            Server.INSTANCE.SendPacket(new CM_ACCEPT_REJECT_CLAN_JOIN_REQUEST() { playerId = playerId, accepted = accepted });
        }

        /// <summary>
        /// Logs CLAN_ANNOUNCMENT as soon as the change is sent. The stored announcement changes
        /// only when an SM_CLAN_ANNOUNCEMENT arrives.
        /// </summary>
        public void ChangeAnnouncement(string newAnnouncement)
        {
            Server.INSTANCE.SendPacket(new CM_CHANGE_CLAN_ANNOUNCEMENT() { newAnnouncement = newAnnouncement });

            AnalyticsService.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.CLAN_ANNOUNCMENT);
        }

        public void ChangeDescription(string newDesc)
        {
            Server.INSTANCE.SendPacket(new CM_CHANGE_CLAN_DESCRIPTION() { newDescription = newDesc });
        }

        public void ChangeVisibility(ClanVisibility visibility)
        {
            Server.INSTANCE.SendPacket(new CM_CHANGE_CLAN_VISIBILITY_SETTINGS() { newValue = visibility });

            AnalyticsService.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.CHANGE_CLAN_VISIBILITY, visibility);
        }

        public void RequestSetting()
        {
            Server.INSTANCE.SendPacket(new CM_CLAN_CREATION_SETTINGS());
        }

        /// <summary>
        /// CREATE_CLAN is logged on sending, before either the success or the failure packet is
        /// handled.
        /// </summary>
        public void CreateClan(string name, string desc, ClanVisibility visibility)
        {
            Server.INSTANCE.SendPacket(new CM_CREATE_CLAN() { name = name, description = desc, visibility = visibility });

            AnalyticsService.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.CREATE_CLAN);
        }

        /// <summary>
        /// Shares its name with clanInfo.DonateGoldForBuff, but only sends the donation. The local
        /// amount changes in the SM_CLAN_BUFF_UPDATE_DONATION listener.
        /// </summary>
        public void DonateGoldForBuff(short buffId, int gold)
        {
            Debug.LogFormat("DonateGoldForBuff : {0} | {1}", buffId, gold);

            Server.INSTANCE.SendPacket(new CM_DONATE_GOLD_FOR_BUFF_ACTIVATION()
            {
                buffId = buffId,
                goldDonation = gold
            });
        }

        public void DonateGoldForForge(int forgeId, int gold)
        {
            Server.INSTANCE.SendPacket(new CM_DONATE_GOLD_FOR_CLAN_ITEM_FORGE() { forgeId = forgeId, goldDonation = gold });
        }

        public void DonateGoldForLevel(int gold)
        {
            Server.INSTANCE.SendPacket(new CM_DONATE_GOLD_FOR_CLAN_LEVEL() { goldDonation = gold });
        }

        /// <summary>
        /// count is fixed at 1, so donating three of an item takes three calls. DonateItemForLevel
        /// below works the same way.
        /// </summary>
        public void DonateItemForForge(int forgeId, short itemId)
        {
            Server.INSTANCE.SendPacket(new CM_DONATE_ITEM_FOR_CLAN_ITEM_FORGE() { forgeId = forgeId, itemId = itemId, count = 1 });
        }

        public void DonateItemForLevel(short itemId)
        {
            Server.INSTANCE.SendPacket(new CM_DONATE_ITEM_FOR_CLAN_LEVEL() { itemId = itemId, count = 1 });
        }

        public void DonateTicket(long playerId)
        {
            Debug.LogFormat("OnRequestDonateTicket : {0}", playerId);

            Server.INSTANCE.SendPacket(new CM_DONATE_TICKET() { receivingPlayerId = playerId });
        }

        /// <summary>
        /// Only HAT is handled, forwarding to EquipHat. Every other forge type reaches default and
        /// sends nothing.
        /// </summary>
        public void EquipForgeItem(ClanItemForgeType productType, short productId)
        {
            switch (productType)
            {
                case ClanItemForgeType.HAT:
                    EquipHat(productId);
                    break;

                default:
                    break;
            }
        }

        public void EquipHat(short hatId)
        {
            Server.INSTANCE.SendPacket(new CM_EQUIP_CLAN_HAT() { hatId = hatId });
        }

        public void InvitePlayer(long playerId)
        {
            Server.INSTANCE.SendPacket(new CM_INVITE_PLAYER() { invitedPlayerId = playerId });
        }

        public void JoinClan(long clanId, string joinMsg)
        {
            Server.INSTANCE.SendPacket(new CM_JOIN_CLAN() { clanId = clanId, joinMessage = joinMsg });
        }

        public void KickMemberOff(long playerId)
        {
            Server.INSTANCE.SendPacket(new CM_KICK_CLAN_MEMBER() { playerId = playerId });
        }

        public void TransferLeadership(long playerId)
        {
            Server.INSTANCE.SendPacket(new CM_TRANSFER_CLAN_LEADER() { playerId = playerId });
        }

        public void RequestLeaveClan()
        {
            Server.INSTANCE.SendPacket(new CM_LEAVE_CLAN());

            AnalyticsService.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.LEAVE_CLAN);
        }

        /// <summary>
        /// Both history requests take the oldest id the caller already holds, as a point from which
        /// to request older entries.
        /// </summary>
        public void RequestOlderChatMsg(int oldestChatMessageId)
        {
            Server.INSTANCE.SendPacket(new CM_MORE_CHAT_MESSAGES() { oldestChatMessageId = oldestChatMessageId });
        }

        public void RequestOlderEvents(int oldestKnownLogEntryId)
        {
            Server.INSTANCE.SendPacket(new CM_MORE_CLAN_LOG_ENTRIES() { oldestKnownLogEntryId = oldestKnownLogEntryId });
        }

        public void RejectInvitation(long clanId)
        {
            Server.INSTANCE.SendPacket(new CM_REJECT_CLAN_INVITATION() { clanId = clanId });
        }

        public void RequestTicket()
        {
            Debug.LogFormat("OnRequestTicket");

            Server.INSTANCE.SendPacket(new CM_REQUEST_TICKET_FROM_CLAN());
        }

        /// <summary>
        /// The filter is sent as the enum value and logged to analytics as its ToString text.
        /// </summary>
        public void RequestSearchClan(string name, ClanFilterOption filter)
        {
            Server.INSTANCE.SendPacket(new CM_SEARCH_CLANS() { name = name, filter = filter });

            AnalyticsService.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.SEARCH_CLAN, filter.ToString());
        }

        public void RequestSendMsg(string msg)
        {
            Debug.LogFormat("OnRequestSendMsg : {0}", msg);

            Server.INSTANCE.SendPacket(new CM_SEND_CHAT_MESSAGE() { message = msg });

            AnalyticsService.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.CLAN_CHAT);
        }

        /// <summary>
        /// params lets callers list any number of data types. Calling it with none still sends a
        /// packet, with an empty array.
        /// </summary>
        public void RequestSubscribe(params ClanDataType[] subscriptions)
        {
            Server.INSTANCE.SendPacket(new CM_CLAN_DATA_SUBSCRIPTION() { subscriptions = subscriptions });
        }
        #endregion

        #region
        /// <summary>
        /// Sends a request for the hat lists with no parameters. SM_UNLOCKED_HATS packets reach
        /// subscribers through HatsReceived.
        /// </summary>
        public void RequestHats()
        {
            Debug.Log("Request ALL Hats");

            Server.INSTANCE.SendPacket(new CM_UNLOCKED_HATS());
        }
        #endregion
    }
}
