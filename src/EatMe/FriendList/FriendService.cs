/*
 * Keeps the player's friend list by merging Facebook Graph friends with platform social-service
 * friends, sending their social ids to the game server, and applying the server's answers back
 * onto the same FriendData objects. Loading starts from LoginService events:
 * GetOnlineFriendsDetails either fetches the lists or, once every logged-in source is loaded, only
 * sends the ids not yet sent. Each list callback replaces its own kind of entries and calls
 * SendIdsToServer. Server packet handlers marked [PacketListener] then fill in player ids, online
 * state, play-with-friends state and timers, and add or remove entries. They also track incoming
 * friend invitations, join-game requests and a post-game friend suggestion, and list changes end
 * with BroadcastUpdatedFriendsList so the lobby and subscribers refresh.
 */
using UnityEngine;
using BranoVex.Util;
using Calleza.Packets;
using System.Linq;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Auth;
using System.Collections.Generic;
using System;
using Facebook.Unity;
using EatMe.Scripts;
using Calleza.Enums;
using BranoVex.InAppPurchase;
using EatMe.Analytics;
using EatMe.GameState;
using EatMe.PingPong;
using EatMe.Config;
using Log = BranoVex.Util.Debug;
using Assets.EatMe.Scripts.PlayingTogether;
using EatMe.GameOver;
using EatMe.Profile;
using EatMe.UI.Lobby_2_0;
using SmartLocalization;
using Assets.EatMe.Scripts;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Character;
using EatMe.UI;

namespace EatMe.FriendList
{
    public class FriendService : BranoVex.Util.Singleton<FriendService>
    {
        /// <summary>
        /// Holds Facebook, social-service and server-pushed entries together; OnReceivedFriendsData
        /// replaces it with a new deduplicated list instead of editing it in place.
        /// </summary>
        private List<FriendData> friendsList = new List<FriendData>();
        /// <summary>
        /// Formatted with the friend's player id, so friend 42 maps to "InviteFriendTime_42"; the
        /// stored value is DateTime ticks as a string, written by UpdateInviteTime and read by
        /// HasInvitedFriendInLast24h.
        /// </summary>
        private const string LAST_FRIEND_INVITE_KEY = "InviteFriendTime_{0}";
        /// <summary>
        /// Display names of already known friends reported again by SM_FRIEND_INFO;
        /// ShowJoinedFriend takes one name per popup.
        /// </summary>
        private readonly Queue<string> newFriendToAnnounceQueue = new Queue<string>();
        /// <summary>
        /// Invite reward amount and its currency, both set together by UpdateFBInviteRewardAmmount.
        /// </summary>
        public int invite;
        public CurrencyType inviteCurrency;
        private bool sameServer;
        /// <summary>
        /// Own name from the Graph response; GetPlayerName prefers it over the other sources.
        /// </summary>
        private string fbName;
        /// <summary>
        /// Pending incoming friend invitations, replaced by SM_FRIEND_PENDING_REQUESTS, appended by
        /// SM_FRIEND_INVITATION and trimmed when the player answers.
        /// </summary>
        private readonly List<FriendDataBasePD> friendInvitations = new List<FriendDataBasePD>();
        /// <summary>
        /// A set, so queuing the same player id twice keeps one entry; emptied by
        /// FireQueuedFriendInvitations.
        /// </summary>
        private readonly HashSet<long> queuedInvitedFriends = new HashSet<long>();

        /// <summary>
        /// First-in-first-out join-game requests, each stamped to expire 20 seconds after it
        /// arrived.
        /// </summary>
        private readonly Queue<GameInvitation> gameRequests = new Queue<GameInvitation>();

        private string inviteSentString;
        /// <summary>
        /// Set to true once the Facebook or the social list has been received; IsListUpdated reads
        /// them to decide whether the lists must be fetched again.
        /// </summary>
        private bool isFBLoaded;
        private bool isSocialLoaded;

        /// <summary>
        /// Candidate picked at the end of a match by OnReceiveGameOverStats and cleared only when
        /// OnReturnedToLobby actually shows the invite popup.
        /// </summary>
        private IPotentialFriendData lastGameRandomFriendToInvite;        


        public event Action OnFriendRequestListUpdatedEvent;
        public event Action BroadcastUpdatedFriendsListEvent;
        public event Action OnUpdateFriendReferralCount;
        public event Action<int, CurrencyType> OnUpdateFBInviteReward;
        public event Action<int, CurrencyType> OnUpdateFBReferralReward;
        public event Action<GameInvitation> OnReceivedGameRequest;

        /// <summary>
        /// Returns a fresh array so callers cannot add or remove entries in the internal list.
        /// </summary>
        public FriendDataBasePD[] FriendRequests { get { return friendInvitations.ToArray(); } }
        
        /// <summary>
        /// True only when a validated friend with this player id is marked HOST and online; an
        /// unknown or unvalidated id gives false.
        /// </summary>
        public bool CanJoinToRoom(long hostId)
        {
            return GetFriends().Where(friendData => friendData.PlayerId == hostId).Any(friendData => friendData.pwfState == PWF_STATE.HOST && friendData.IsOnline);
        }
        
        /// <summary>
        /// Counts every entry whose Status is not Offline, including entries the server has not
        /// validated.
        /// </summary>
        public int OnlineFriendsCount
        {
            get { return friendsList.Count(x => x.Status != FriendData.FriendStatus.Offline); }
        }

        /// <summary>
        /// Includes unvalidated entries, unlike the arrays returned by GetFriends.
        /// </summary>
        public int FriendsCount { get { return friendsList.Count; } }

        /// <summary>
        /// Wires the load flow to login events; the Facebook connect handler ignores the connected
        /// flag and always re-runs GetOnlineFriendsDetails. The server registration hooks up this
        /// instance's [PacketListener] methods. Closing the friend request popup raises the
        /// request-list event so listeners refresh their counts.
        /// </summary>
        protected override void OnInitialized()
        {
            LoginService.Instance.OnConnectedToSocialNetwork += GetOnlineFriendsDetails;
            LoginService.Instance.OnFacebookConnectUpdate += ((bool connected) => { GetOnlineFriendsDetails(); });
            LoginService.Instance.OnLoginStateUpdated += OnLoginStateUpdated;
            LoginService.Instance.OnSocialFriendListReceived += OnSocialFriendDataReceived;

            Server.INSTANCE.RegisterPacketListeners(this);
            PopupController<FriendRequestPopupController>.Instance.OnDisabled += () =>
            {
                if (OnFriendRequestListUpdatedEvent != null) OnFriendRequestListUpdatedEvent();
            };

            GameOverController.Instance.OnClosedGameOverEvent += OnReturnedToLobby;

            inviteSentString = LanguageManager.Instance.GetTextValue("Invite_sent");
        }

        /// <summary>
        /// True when each source the player is logged into has delivered its list: Facebook only
        /// with Facebook loaded, social only with social loaded, or both with both loaded. Logged
        /// into both with only Facebook loaded, or logged into neither, gives false.
        /// </summary>
        private bool IsListUpdated()
        {
            bool socialLoggedIn = LoginService.Instance.IsLoggedInToSocialService;

            if (FB.IsLoggedIn && !socialLoggedIn && isFBLoaded)
            {
                return true;
            }

            if (!FB.IsLoggedIn && socialLoggedIn && isSocialLoaded)
            {
               return true;
            }

            if (FB.IsLoggedIn && socialLoggedIn && isFBLoaded && isSocialLoaded)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// When the lists are already loaded, only unsent ids go to the server; otherwise the lists
        /// are fetched again and their callbacks send the ids themselves.
        /// </summary>
        private void GetOnlineFriendsDetails()
        {

            if (IsListUpdated())
            {
                Log.Log("PWF====LOBBYCONTROLLER::SendIdsToServer()");
                SendIdsToServer();
            }
            else
            {
                Log.Log("PWF====LOBBYCONTROLLER::GetFriendsList()");
                LoadFriendsList();
            }

        }

        /// <summary>
        /// Both sources can be requested in one call; each callback replaces only its own type of
        /// entries and sends independently, so arrival order does not matter.
        /// </summary>
        private void LoadFriendsList()
        {

            Log.LogFormat("PWF====" + " LoadFriendsList()");

            if (FB.IsInitialized && FB.IsLoggedIn)
            {
                GetFBFriendsList();
            }

            if (LoginService.Instance.IsLoggedInToSocialService)
            {
                GetSocialFriendList();
            }
        }

        /// <summary>
        /// Sends CM_REMOVE_FRIEND only when the player confirms; the local entry is removed later,
        /// when SM_REMOVE_FRIEND arrives.
        /// </summary>
        public void RequestRemoveFriend(long playerId)
        {
            PopupController<GenericPopupController>.Instance.ShowQuestion(LanguageManager.Instance.GetTextValue("REMOVE_FRIEND_CONFIRM_TITLE"), LanguageManager.Instance.GetTextValue("REMOVE_FRIEND_CONFIRM_MSG"), string.Empty, string.Empty, () =>
            {
                Server.INSTANCE.SendPacket(new CM_REMOVE_FRIEND { friendId = playerId });
            }, null);
        }

        public void RequestProfileData(long id)
        {
            ProfileService.Instance.RequestProfilePopupInfo(id, true);
        }
     
        /// <summary>
        /// Asks the Graph API for the player's own id and name plus each friend's first name; the
        /// reply is handled by OnFBListReceived.
        /// </summary>
        public void GetFBFriendsList()
        {
            string query = "me?fields=id,name,friends{first_name}";
            Dictionary<string, string> formData = null;
            FB.API(query, HttpMethod.GET, OnFBListReceived, formData);
        }

        public void GetSocialFriendList()
        {
            LoginService.Instance.GetFriendDataList();
        }

        private void OnLoginStateUpdated(LoginService.LoginState state)
        {
           
            if (state == LoginService.LoginState.LOGIN_CANCELED)
            {
            }
        }

        /// <summary>
        /// Rebuilds the Facebook part of the list from a Graph reply. A non-empty reply sets
        /// isFBLoaded and sends the new ids; an empty reply only logs, after the old Facebook
        /// entries have already been dropped.
        /// </summary>
        void OnFBListReceived(IGraphResult result)
        {

            // Drops only Facebook entries, so a reload replaces them while social and
            // server-pushed entries stay.
            friendsList.RemoveAll(f => f.Type == FriendData.FriendType.FaceBook);

            var dict = result.ResultDictionary;
            if (!string.IsNullOrEmpty(result.RawResult))
            {
                Log.Log("PWF=======> FB Dict :  ResultRawResult " + result.RawResult.ToString());

                fbName = (string)dict["name"];

                object friendsH;
                if (dict.TryGetValue("friends", out friendsH))
                {
                    // The casts expect the Graph JSON shape friends.data holding a list of
                    // dictionaries, each with "id" and "first_name".
                    var friends = (List<object>)((Dictionary<string, object>)friendsH)["data"];
                    Log.Log("PWF=======> FB friends.Count : " + friends.Count);

                    for (int i = 0; i < friends.Count; i++)
                    {

                        var entry = (Dictionary<string, object>)friends[i];
                        var socialNetworkId = (string)entry["id"];

                        // friends not found in social networks friend list, add him
                        if (friendsList.Any(f => f.SocialNetworkId == socialNetworkId)) continue;
                      
                        // New entries start with player id 0; the real id arrives with the server
                        // status reply in ApplyFriendsServerInfo.
                        friendsList.Add(new EatMe.FriendList.FriendData()
                        {
                            SocialNetworkId = socialNetworkId,
                            PlayerId = 0,
                            Name = (string)entry["first_name"],
                            Type = FriendData.FriendType.FaceBook,
                            Image = null,
                            ImageUrl = "http://graph.facebook.com/" + socialNetworkId + "/picture?type=square",
                            GameCount = 0,
                        });

                        Log.Log("PWF " + i + " FB : " + socialNetworkId + " == " + entry["first_name"]);
                    }
                }

                // Set even when the reply had no "friends" key, so a player with no Facebook
                // friends still counts as loaded.
                isFBLoaded = true;
                SendIdsToServer();
            }
            else
            {
                Log.LogWarning(string.Format("[OnFBListReceived] IGraphResult.RawResult = null, Error : {0}", result.Error));
            }
        }

        /// <summary>
        /// Replaces every social-type entry with the given objects (the same references are added)
        /// and then sends any ids not yet sent.
        /// </summary>
        public void OnSocialFriendDataReceived(List<FriendData> socialFriendList)
        {
            friendsList.RemoveAll(f => f.IsSocialFriendType);

            foreach (FriendData friendData in socialFriendList)
            {
                friendsList.Add(friendData);
            }

            isSocialLoaded = true;
            SendIdsToServer();
        }

        /// <summary>
        /// Sends only entries not yet marked as sent; when every entry has been sent this just logs
        /// and asks the server nothing.
        /// </summary>
        public void RefreshFriendsStatus()
        {
            SendIdsToServer();
        }

        /// <summary>
        /// Collects unsent entries into one id array per network and sends them with the player's
        /// name. Afterwards every entry is marked sent, including types outside the three arrays.
        /// Example: three unsent Facebook entries and two Play Services entries give arrays of
        /// lengths 3, 2 and 0.
        /// </summary>
        void SendIdsToServer()
        {
            if (friendsList.Any(f=> !f.SentToServerForValidation))
            {
                CM_PLAYERS_STATUS_EX playerList = new CM_PLAYERS_STATUS_EX
                {
                    facebookUserIds = friendsList.Where(f => !f.SentToServerForValidation && f.Type == FriendData.FriendType.FaceBook).Select(f => f.SocialNetworkId).ToArray(),
                    googlePlayUserIds = friendsList.Where(f => !f.SentToServerForValidation && f.Type == FriendData.FriendType.PlayService).Select(f => f.SocialNetworkId).ToArray(),
                    gameCenterUserIds = friendsList.Where(f => !f.SentToServerForValidation && f.Type == FriendData.FriendType.GameCenter).Select(f => f.SocialNetworkId).ToArray(),
                    mySocialServiceName = GetPlayerName()
                };

                Server.INSTANCE.SendPacket(playerList);
                friendsList.ForEach(f => f.SentToServerForValidation = true);

                Log.LogFormat("PWF : SendIdsToServer() ===> FB:{0} | GP:{1} | GC:{2}",playerList.facebookUserIds.Length, playerList.googlePlayUserIds.Length, playerList.gameCenterUserIds.Length);
            }
            else
            {
                Log.Log("PWF : SendIdsToServer() ===> ALL Friends has been SentToServerForValidation already.");
            }
        }


        /// <summary>
        /// Looks the friend up by player id; an unknown id changes nothing and raises no broadcast.
        /// </summary>
        [PacketListener]
        void OnReceivedRemovedFriend(SM_REMOVE_FRIEND packet)
        {

            FriendData removedFriends = friendsList.FirstOrDefault(data => data.PlayerId == packet.removedFriendId);

            if (removedFriends != null)
            {
                friendsList.Remove(removedFriends);
                BroadcastUpdatedFriendsList();
            }

        }

        /// <summary>
        /// Applies server status replies by matching social ids. A Facebook id is used only while
        /// still logged into Facebook; otherwise the Google Play id and then the Game Center id are
        /// tried. After matching, entries that are not ServerValidatedFriend are dropped and
        /// duplicates are merged before profiles load and the list is broadcast.
        /// </summary>
        [PacketListener]
        void OnReceivedFriendsData(SM_PLAYERS_STATUS packet)
        {

            Log.Log("PWF : Server Response COUNTS =======> " + packet.statuses.Length);
            foreach (PlayerStatusPD player in packet.statuses)
            {
                if (!String.IsNullOrEmpty(player.facebookId) && FB.IsLoggedIn)
                {
                    Log.Log("PWF : FB id=======> " + player.playerId + " Online " + player.online);
           
                    ApplyFriendsServerInfo(player, player.facebookId);
                }

                else if (!String.IsNullOrEmpty(player.googlePlayId))
                {
                    Log.Log("PWF : GOOGLE id=======> " + player.playerId + " Online " + player.online);

                    ApplyFriendsServerInfo(player, player.googlePlayId);
                }

                else if (!String.IsNullOrEmpty(player.gameCenterId))
                {
                    ApplyFriendsServerInfo(player, player.gameCenterId);
                }
                else
                {
                    Log.LogWarning("Unhandled friend type on receive friend data!");
                }


            }

       
            friendsList.RemoveAll(x => !x.ServerValidatedFriend);
            // GroupBy keeps groups in order of first appearance and First keeps the earliest entry
            // per player id, so a Facebook and a Play Services entry both resolving to player 7
            // leave only the one listed first.
            friendsList = friendsList.GroupBy(x=> x.PlayerId).Select(System.Linq.Enumerable.First).ToList();
 
            LoadFriendsProfiles();
            BroadcastUpdatedFriendsList();
        }




        /// <summary>
        /// Updates play-with-friends state on validated friends only; GetFriends returns a new
        /// array of the same objects, so writes reach the list. HOST packets match on friendId,
        /// while PEER and NONE match on playerId, and each stores friendId as the host id. A
        /// broadcast follows for any state.
        /// </summary>
        [PacketListener]
        void FriendsStateUpdate(SM_PWF_STATE_UPDATE packet)
        {
            switch (packet.state)
            {
                case PWF_STATE.HOST:
                    foreach (var friendData in GetFriends())
                    {
                        if (friendData.PlayerId != packet.friendId)
                            continue;
                        
                        friendData.pwfState = packet.state;
                        friendData.pwfHostId = packet.friendId;

                        break;
                    }

                    // A friend starting to host becomes a join request only when the player is not
                    // already tied to a host (-1) and has played at least the configured number of
                    // battles.
                    if (JoinFriendsRoomService.Instance.GetHostId() == -1 && GameDataContainer.PlayerData.PlayerStats.gamesPlayed >= ConfigService.Instance.GetConfigInt(ConfigNames.BATTLE_COUNT_TO_UNLOCK_FRIEND))
                    {
                        OnReceiveGameRequest(packet.friendId);
                    }

                    break;
                case PWF_STATE.PEER:
                    foreach (var friendData in GetFriends())
                    {
                        if (friendData.PlayerId != packet.playerId)
                            continue;
                        
                        friendData.pwfState = packet.state;
                        friendData.pwfHostId = packet.friendId;

                        break;
                    }

                    break;
                case PWF_STATE.NONE:
                    foreach (var friendData in GetFriends())
                    {
                        if (friendData.PlayerId != packet.playerId)
                            continue;
                            
                        friendData.pwfState = packet.state;
                        friendData.pwfHostId = packet.friendId;                            

                        break;
                    }

                    // A NONE update for the host the player has joined, carrying friendId -1,
                    // closes the friend room on the joining side.
                    if (JoinFriendsRoomService.Instance.GetHostId() == packet.playerId && packet.friendId == -1)
                    {
                        JoinFriendsRoomService.Instance.FriendsGameRoomClosed();
                    }

                    break;
            }

            BroadcastUpdatedFriendsList();
        }

        /// <summary>
        /// Acts only when the started game belongs to the host the player asked to join. Resetting
        /// the temporary host id to 0 first makes a repeated packet for the same host do nothing.
        /// It then closes the join popup, shows loading and requests that table by its UUID.
        /// </summary>
        [PacketListener]
        void FriendsGameRoomStarted(SM_PWF_START_GAME packet)
        {
            Log.Log("FriendsGameRoomStarted() -> " + packet.playerId + " " + packet.tableFwUUID);
            Log.Log("FriendsGameRoomStarted() -> HostId -> " + JoinFriendsRoomService.Instance.GetHostIdTemp);
            if (packet.playerId > 0 && JoinFriendsRoomService.Instance.GetHostIdTemp == packet.playerId)
            {
                JoinFriendsRoomService.Instance.GetHostIdTemp = 0L;

                PopupController<JoinFriendsRoomPopupController>.Instance.CloseWindow();

                LoadingController.Instance.StartLoading();
                Log.Log("Friend Game is starting on game server (?): " + packet.tableFwUUID);
                LobbyController.Instance.RequestPlayGame(true, true, -1, packet.tableFwUUID, packet.playerId);

                AnalyticsService.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.JOIN_GAME_ROOM);
            }
        }

        /// <summary>
        /// The invitation prompt is shown only while the lobby is visible. The online count uses
        /// the Online flag across all entries, validated or not, before subscribers are notified.
        /// </summary>
        public void BroadcastUpdatedFriendsList()
        {
  
            if (LobbyController.Instance.IsLobbyShowing)
            {
          
                LoginService.Instance.PromptFriendInvitation();
            }
   
            Log.Log("#PWF Friends list count: " + friendsList.Count + " count? : " + friendsList.Count(f => f.ServerValidatedFriend));

            LobbyService.Instance.UpdateFriendsOnlineCount(friendsList.Count(f => f.Online));
            if (BroadcastUpdatedFriendsListEvent != null)
                BroadcastUpdatedFriendsListEvent();
        }

        /// <summary>
        /// Returns the same selection as GetFriends: a new array over the shared entry objects.
        /// </summary>
        public FriendData[] GetValidatedFriendDatas()
        {
            return friendsList.Where(f => f.ServerValidatedFriend).ToArray();
        }

        /// <summary>
        /// Only social-type entries are passed to Unity's Social.LoadUsers; the callback only logs
        /// the count. The Where query is lazy and runs again for Any, Count and Select.
        /// </summary>
        private void LoadFriendsProfiles()
        {
            var friendsToLoadProfiles = friendsList.Where(f => f.IsSocialFriendType);
            if (friendsToLoadProfiles.Any())
            {
                Log.Log("#PWF loading profiles for Friends: " + friendsToLoadProfiles.Count());
                UnityEngine.Social.LoadUsers(friendsToLoadProfiles.Select(friend => friend.SocialNetworkId).ToArray(), profiles =>
                {
                    Log.Log("#PWF Friends profiles loaded: " + profiles.Count());
                });
            }
            else
            {
                Log.Log("#PWF not loading profiles for friends as list is either null or empty");
            }
        }

        /// <summary>
        /// Finds the entry by the social id the server echoed back. It sets the real player id and
        /// online flag, and restores the 24-hour notified flag from PlayerPrefs. An unmatched id is
        /// only logged.
        /// </summary>
        private void ApplyFriendsServerInfo(PlayerStatusPD player, string id)
        {
            FriendData friendData = friendsList.FirstOrDefault(x => x.SocialNetworkId == id);
            if (friendData != null)
            {
                friendData.PlayerId = player.playerId;
                friendData.Online = player.online;
                friendData.HasNotifiedInLast24h = HasInvitedFriendInLast24h(player.playerId);
                Log.Log("Adding player status: " + player.playerId + " status " + friendData.Online);
            }
            else
            {
                Log.Log("#PWF friend not found in the list, FB: " + player.facebookId + " GC: " + player.gameCenterId + " GPG: " + player.googlePlayId + " playerID:" + player.playerId);
            }
        }

        /// <summary>
        /// Looks up by Facebook id; when nothing matches, it creates an entry already marked as
        /// sent so SendIdsToServer never includes it. Either way the server's id, name, state,
        /// host, trophies and timers overwrite the entry.
        /// </summary>
        private void ApplyNewFriendsServerInfo(FriendPD friendData)
        {
            FriendData externalFriendData = friendsList.FirstOrDefault(x => x.SocialNetworkId == friendData.facebookId);
            if (externalFriendData != null)
            {
            }
            else
            {
                externalFriendData = new FriendData { SentToServerForValidation = true };
                friendsList.Add(externalFriendData);
                Log.LogFormat("#PWF friend not found in the list, socialId: " + friendData.facebookId + " playerID:" + friendData.id);
            }

            externalFriendData.PlayerId = friendData.id;
            externalFriendData.Online = friendData.online;
            externalFriendData.endTimeStamp = GetTimeStamp(friendData.gameEndSecLeft);
            externalFriendData.Name = friendData.displayName;
            externalFriendData.pwfHostId = friendData.pwfHostId;
            externalFriendData.pwfState = friendData.pwfState;
            externalFriendData.Trophies = friendData.trophies;
            externalFriendData.mayGiveGiftTimestamp = DateUtil.GetDateTimeBySec(friendData.mayGiveGiftTimestampSec);
        }

        /// <summary>
        /// Turns seconds left into a local end time, pulled earlier by the measured average ping.
        /// Example: 60 seconds with a 120 ms average gives now plus 59.88 seconds. Any value below
        /// 0 gives DateTime.MinValue.
        /// </summary>
        private DateTime GetTimeStamp(int timeLeftSec)
        {
            if (timeLeftSec > -1)
            {
                return DateTime.Now.AddSeconds(timeLeftSec).AddMilliseconds(-MonoSingleton<PingPongService>.Instance.MainAvgPingMs);
            }
            return DateTime.MinValue;
        }


        #region Incoming Packets
        [PacketListener]
        void OnReceivedFBConnectBonus(SM_FB_CONNECT_REWARD packet)
        {
            // Logs the configured bonus amount, not a value from the packet.
            AnalyticsService.Instance.LogIncreaseCoins(ConfigService.Instance.GetConfigInt(ConfigNames.FB_CONNECT_BONUS), AcquireItemSource.FACBEOOK_CONNECT.ToString(), "DEFAULT");
        }

        [PacketListener]
        void OnReceivedInviteResponse(SM_FB_INVITE_RESPONSE response)
        {
            // Logs the reward carried by the packet, then lets listeners refresh the referral
            // count.
            AnalyticsService.Instance.LogIncreaseCoins(response.chipsReward, AcquireItemSource.FRIEND_INVITE.ToString(), "DEFAULT");
            if (OnUpdateFriendReferralCount != null)
                OnUpdateFriendReferralCount();

        }


        /// <summary>
        /// Entries unknown by player id go through ApplyNewFriendsServerInfo, which matches by
        /// Facebook id. Known entries are updated in place and their names queued for a
        /// joined-friend announcement.
        /// </summary>
        [PacketListener]
        void OnRecieveFriendJoinData(SM_FRIEND_INFO packet)
        {
            foreach (FriendPD friendInfo in packet.friendsList)
            {
                FriendData externalFriendData = friendsList.FirstOrDefault(x => x.PlayerId == friendInfo.id);
                if (externalFriendData == null)
                {
                    ApplyNewFriendsServerInfo(friendInfo);
                }
                else
                {
                    newFriendToAnnounceQueue.Enqueue(friendInfo.displayName);

                    externalFriendData.PlayerId = friendInfo.id;
                    externalFriendData.Name = friendInfo.displayName;
                    externalFriendData.Online = friendInfo.online;
                    externalFriendData.endTimeStamp = GetTimeStamp(friendInfo.gameEndSecLeft);

                    externalFriendData.mayGiveGiftTimestamp = DateUtil.GetDateTimeBySec(friendInfo.mayGiveGiftTimestampSec);
                    externalFriendData.pwfState = friendInfo.pwfState;
                    externalFriendData.pwfHostId = friendInfo.pwfHostId;
                    externalFriendData.Trophies = friendInfo.trophies;
                    Log.Log("Player in game end time :" + externalFriendData.timeRemainInSec);
                }
            }

            CheckForJoinedFriend();
            BroadcastUpdatedFriendsList();
      
        }

        /// <summary>
        /// Inserts or updates by player id; new entries are marked as sent so they are never sent
        /// for validation. Trophies are not set here, unlike in ApplyNewFriendsServerInfo.
        /// </summary>
        [PacketListener]
        void OnReceiveNewFriend(SM_NEW_FRIEND_DATA packet)
        {
            FriendData externalFriendData = friendsList.FirstOrDefault(x => x.PlayerId == packet.friendData.id);
            if (externalFriendData == null)
            {

                externalFriendData = new FriendData { SentToServerForValidation = true };
                friendsList.Add(externalFriendData);
            }
            externalFriendData.PlayerId = packet.friendData.id;
            externalFriendData.Name = packet.friendData.displayName;
            externalFriendData.Online = packet.friendData.online;
            externalFriendData.endTimeStamp = GetTimeStamp(packet.friendData.gameEndSecLeft);
            externalFriendData.mayGiveGiftTimestamp = DateUtil.GetDateTimeBySec(packet.friendData.mayGiveGiftTimestampSec);

            externalFriendData.pwfState = packet.friendData.pwfState;
            externalFriendData.pwfHostId = packet.friendData.pwfHostId;

            BroadcastUpdatedFriendsList();
        }

        /// <summary>
        /// Each call dequeues one name, so the queue must be non-empty. Confirming opens the
        /// friends page, and cancelling runs CheckForJoinedFriend.
        /// </summary>
        private void ShowJoinedFriend()
        {
            PopupController<GenericPopupController>.Instance.ShowQuestion(LanguageManager.Instance.GetTextValue("Generic_FriendJoinTitle"), String.Format(LanguageManager.Instance.GetTextValue("Generic_FriendJoinMessage"), newFriendToAnnounceQueue.Dequeue()),
                                                                          LanguageManager.Instance.GetTextValue("Generic_FriendJoinButton"), LanguageManager.Instance.GetTextValue("Default_Cancel"), () =>
                                                                          {
                                                                              LobbyService.Instance.ShowPage(PageType.FRIENDS);
                                                                          }, CheckForJoinedFriend);
        }

        private void CheckForJoinedFriend()
        {
            if (newFriendToAnnounceQueue.Count > 0 && GameStateService.Instance.CurrentState == Calleza.Enums.GameState.LOBBY)
            {
            }
            else if (GameStateService.Instance.CurrentState == Calleza.Enums.GameState.TABLE && MonoSingleton<CharacterManager>.Instance.MyCharacterController == null)
            {
            }
        }

        #endregion

        /// <summary>
        /// Name sent with the id list, with a fallback order: the Facebook name, then the platform
        /// local user name, then the stored player name. An empty Facebook name with local user
        /// "Ann" gives "Ann".
        /// </summary>
        string GetPlayerName()
        {
            Log.Log("PWF :GetPlayerName() ======= FB NAME : " + fbName + " GOOGLE NAME : " + UnityEngine.Social.localUser.userName);

            string name = !string.IsNullOrEmpty(fbName) ? fbName : UnityEngine.Social.localUser.userName;
            name = !string.IsNullOrEmpty(name) ? name : GameDataContainer.PlayerData.Name;

            Log.Log("PWF :GetPlayerName() ======= SOCIAL NAME : " + name);
            return name;
        }

        /// <summary>
        /// Marks the given friends as notified and stores the invite time.
        /// </summary>
        /// <param name='friendIds'>
        /// Player identifiers, these are from the friend list.
        /// </param>
        public void SendFriendNotification(params long[] friendIds)
        {
            // Ids not found in the list are skipped for marking, but the analytics event still
            // counts every id passed in. An empty call still broadcasts and logs a count of 0.
            Log.Log("Sending friend invite to server to friend count "+friendIds.Length);

            foreach (long friendId in friendIds)
            {
                int index = friendsList.FindIndex(f => f.PlayerId == friendId);
                if (index != -1)
                {
                    friendsList[index].HasNotifiedInLast24h = true;
                    UpdateInviteTime(friendId);
                }
            }

            Log.LogWarning("=== TODO : Update to use new packet. The old packet ( CM_INVITE_OFFLINE ) has been deleted ===");
            BroadcastUpdatedFriendsList();

            AnalyticsService.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.INVITE_FRIEND_TO_PLAY, friendIds.Length);
        }



        /// <summary>
        /// Sends the notification to all friends.
        /// <para> ! Use Only when want to ALL Friends! </para>
        /// </summary>
        public void SendAllFriendsNotifications()
        {
            // Selects only validated friends not already notified within the last day.
            SendFriendNotification(friendsList.Where(f => f.ServerValidatedFriend && !f.HasNotifiedInLast24h).Select(f => f.PlayerId).ToArray());
        }

        /// <summary>
        /// The array is new, but its elements are the same objects as in the list, so changing them
        /// changes the stored entries.
        /// </summary>
        public FriendData[] GetFriends()
        {
            // Only display those who have validated FBID/GPGID/GCID
            return friendsList.Where(f => f.ServerValidatedFriend).ToArray();
        }

        /// <summary>
        /// A non-zero coin amount wins: it uses RC with the coin value, otherwise SC with the shell
        /// value. Example: (0, 5, 100, 0) gives invite 5 SC and referral 100 RC. Only the invite
        /// pair is kept in fields; the referral pair only goes to its event.
        /// </summary>
        public void UpdateFBInviteRewardAmmount(int inviteCoin, int inviteShell, int referralCoin, int referralShell)
        {
            inviteCurrency = inviteCoin == 0 ? CurrencyType.SC : CurrencyType.RC;
            invite = inviteCoin == 0 ? inviteShell : inviteCoin;
            CurrencyType referralCurrecny = referralCoin == 0 ? CurrencyType.SC : CurrencyType.RC;
            int referral = referralCoin == 0 ? referralShell : referralCoin;

            if (OnUpdateFBInviteReward != null)
                OnUpdateFBInviteReward(invite, inviteCurrency);

            if (OnUpdateFBReferralReward != null)
                OnUpdateFBReferralReward(referral, referralCurrecny);
        }
            
        /// <summary>
        /// Sends the answer, then removes every pending request from that inviter.
        /// </summary>
        public void SendFriendInvitationResponse(long inviterId, bool accept)
        {
            Server.INSTANCE.SendPacket(new CM_FRIEND_INVITATION_RESPONSE
                {
                    inviterId = inviterId, accept = accept
                });

            friendInvitations.RemoveAll(f => f.id == inviterId);
        }


        /// <summary>
        /// Appends without checking for an existing request from the same inviter.
        /// </summary>
        [PacketListener]
        void OnReceiveFriendInvitation(SM_FRIEND_INVITATION friendInvitation)
        {
            friendInvitations.Add(friendInvitation.inviterData);
            if (OnFriendRequestListUpdatedEvent != null)
                OnFriendRequestListUpdatedEvent();
        }

        /// <summary>
        /// Replaces the whole pending list, and raises the event only when at least one request
        /// exists.
        /// </summary>
        [PacketListener]
        void OnRecievePendingInvitations(SM_FRIEND_PENDING_REQUESTS pendingRequests)
        {
            friendInvitations.Clear();
            friendInvitations.AddRange(pendingRequests.pendingRequests);
            Log.Log("Received friend requests: "+friendInvitations.Count);
            if (OnFriendRequestListUpdatedEvent != null && friendInvitations.Count > 0)
                OnFriendRequestListUpdatedEvent();
        }

        /// <summary>
        /// Reads the ticks stored by UpdateInviteTime; a gap of one day or less counts as invited.
        /// Example: 23 hours ago gives about 0.96 days and true, 25 hours gives false, and no
        /// stored value gives false.
        /// </summary>
        private bool HasInvitedFriendInLast24h(long friendId)
        {
            string lastInvitedFriendTimestampString = PlayerPrefs.GetString(String.Format(LAST_FRIEND_INVITE_KEY, friendId), string.Empty);
            if (!string.IsNullOrEmpty(lastInvitedFriendTimestampString))
            {
                DateTime lastInvitedTime = new DateTime(Int64.Parse(lastInvitedFriendTimestampString));

                return (DateTime.Now - lastInvitedTime).TotalDays <= 1;
            }

            return false;
        }

        private void UpdateInviteTime(long friendId)
        {
            // Stores local time as ticks, the format HasInvitedFriendInLast24h parses back.
            PlayerPrefs.SetString(String.Format(LAST_FRIEND_INVITE_KEY, friendId), DateTime.Now.Ticks.ToString());
        }

        /// <summary>
        /// Requires at least 10 games played, a candidate from the last match and fewer than 20
        /// entries. The config chance is a percentage scaled to the 0–999 roll: a chance of 25
        /// gives 25 * 1000 / 100 = 250, so rolls 0–249 (25%) show the popup. The no-friends chance
        /// applies when the list is empty.
        /// </summary>
        private void OnReturnedToLobby()
        {
            //once we returned to lobby, try to send post game friend request
            if (GameDataContainer.PlayerData.PlayerStats.gamesPlayed >= 10)
            {
                int randomNumber = UnityEngine.Random.Range(0, 1000);
                

                if (lastGameRandomFriendToInvite != null && FriendsCount < 20)
                {
                    if (randomNumber < (friendsList.Count > 0 ? ConfigService.Instance.GetConfigInt(ConfigNames.INVITE_FRIEND_POPUP_CHANCE) : ConfigService.Instance.GetConfigInt(ConfigNames.INVITE_FRIEND_WITH_NO_FRIENDS_CHANCE)) * 1000 / 100)
                    {
                        PopupController<PostBattleInvitePopupController>.Instance.Show(lastGameRandomFriendToInvite);
                        lastGameRandomFriendToInvite = null;
                    }
                }
            }
        }

        /// <summary>
        /// Candidates are human players from the result who are not already in the friend list and
        /// are not the player. Unity's integer Random.Range excludes its maximum and returns 0 for
        /// (0, 0), so with no candidates the bounds check fails and the previous candidate is kept.
        /// </summary>
        [PacketListener]
        private void OnReceiveGameOverStats(SM_DEATH_MATCH_END gameOver)
        {
            IPotentialFriendData[] potentialFriends = gameOver.result.Where(r => !r.isBot && !friendsList.Exists(f => f.PlayerId == r.ownerId) && r.ownerId != GameDataContainer.PlayerData.PlayerId).ToArray();

            int randomFriendIndex = UnityEngine.Random.Range(0, potentialFriends.Length);

            if (randomFriendIndex >= 0 && randomFriendIndex < potentialFriends.Length)
            {
                lastGameRandomFriendToInvite = potentialFriends[randomFriendIndex];
            }
            else
            {
                Log.Log("failed to assign lastGameRandomFriendToInvite, potentialFriends.Length = 0");
            }
        }

        public void SendFriendInvitation(long invitedId)
        {
            Server.INSTANCE.SendPacket(new CM_SEND_FRIEND_INVITATION
            {
                invitedId = invitedId
            });
        }

        /// <summary>
        /// Adds the id to the pending set and refreshes listeners right away.
        /// </summary>
        public void QueueToInviteFriend(long friendId)
        {
            queuedInvitedFriends.Add(friendId);
            if (friendsList != null)
            {
                var queuedFriend = friendsList.Find(f => f.PlayerId == friendId);

            }

            BroadcastUpdatedFriendsList();
        }

        /// <summary>
        /// With queued ids, the set is emptied and listeners refreshed; with none, this only logs.
        /// </summary>
        public void FireQueuedFriendInvitations()
        {
            if (queuedInvitedFriends.Count > 0)
            {
                Log.LogFormat("=== TODO Update to use new packet. The old packet ( CM_INVITE_ONLINE ) has been deleted ===");

                foreach (long inviteId in queuedInvitedFriends)
                {
                    int index = friendsList.FindIndex(f => f.PlayerId == inviteId);

                }

                queuedInvitedFriends.Clear();
                BroadcastUpdatedFriendsList();
            }
            else
            {
                Log.LogFormat("==== FireQueuedFriendInvitations | Nothing to fire");
            }

        }

        /// <summary>
        /// The request keeps the host's name from the list and expires 20 seconds from now. It is
        /// offered right away only in the lobby; otherwise it waits for a later TryShowGameRequest
        /// call.
        /// </summary>
        void OnReceiveGameRequest(long hostId)
        {
          
            Log.LogFormat("==== OnReceiveGameRequest from {0} ====", hostId);

            gameRequests.Enqueue(new GameInvitation( hostId, friendsList.Find(f=> f.PlayerId == hostId).Name , DateTime.Now.AddSeconds(20) ));

            if (GameStateService.Instance.CurrentState == Calleza.Enums.GameState.LOBBY )
            {
                TryShowGameRequest();
            }
        }

        /// <summary>
        /// Dequeues requests until one has more than 5 seconds left, raises the event for it and
        /// stops, so staler requests are dropped. Example: a request that arrived 16 seconds ago
        /// has 4 seconds left and is discarded. With no subscriber, nothing is dequeued.
        /// </summary>
        private void TryShowGameRequest()
        {
            Log.LogFormat("==== TryShowGameRequest | gameRequests.Count : {0} ====", gameRequests.Count);

            while (gameRequests.Count > 0 && OnReceivedGameRequest != null)
            {
                var gameRequest = gameRequests.Dequeue();

                if ((gameRequest.InvitationExpireTime - DateTime.Now).TotalSeconds > 5)
                {
                    OnReceivedGameRequest(gameRequest);
                    break;
                }
            }
        }

        /// <summary>
        /// Rejecting one request offers the next pending one that is still fresh.
        /// </summary>
        public void RejectGameRequest()
        {
            TryShowGameRequest();
        }

        /// <summary>
        /// Marks a known friend online and broadcasts; an unknown id changes nothing and raises no
        /// broadcast.
        /// </summary>
        [PacketListener]
        private void OnFriendLoggedIn(SM_FRIEND_LOGGED_IN loggedIn)
        {
            FriendData friend = friendsList.Find(f => f.PlayerId == loggedIn.friendId);
            if (friend != null)
            {
                friend.Online = true;
                BroadcastUpdatedFriendsList();
            }
        }

        /// <summary>
        /// Marks a known friend offline; the broadcast runs even when the id is unknown.
        /// </summary>
        [PacketListener]
        private void OnFriendLoggedOut(SM_FRIEND_LOGGED_OUT loggedOut)
        {
            FriendData friend = friendsList.Find(f => f.PlayerId == loggedOut.friendId);
            if (friend != null)
            {
                friend.Online = false;
            }

            BroadcastUpdatedFriendsList();
        }
    }
}
