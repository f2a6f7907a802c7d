/*
 * Builds the table that ties each packet and packet-data type to a fixed number, with one
 * RegisterPacket call per type. The numbers fall into blocks that group types by the feature their
 * names point to: transport setup in single digits, master and table sessions near 1000 and 2000,
 * and small feature blocks up to 14003. Clan types sit at 60001–60106, world and eater types at
 * 62001–63051, and everything from achievements to matchmaking from 64001 on. Request (CM_),
 * server (SM_) and plain data types such as entries and PD classes share one number space.
 */
namespace Calleza.Packets
{
  /// <summary>
  /// A subclass of the library's PacketFactoryImpl whose only addition is the registration list in
  /// RegisterPackets. It declares no fields of its own.
  /// </summary>
  public class EatMePacketFactory : BranoVex.Network.Packets.PacketFactoryImpl
  {
    /// <summary>
    /// The constructor body is empty, so constructing this factory adds nothing beyond what the
    /// base class does.
    /// </summary>
    public EatMePacketFactory()
    {
    }
    /// <summary>
    /// Keep every number unique across this method and never renumber an existing type, because the
    /// number is what the factory associates with that type. Some numbers have no registration:
    /// 1013, 2003, 63001–63002, 64009–64010 and 64026–64028.
    /// </summary>
    protected override void RegisterPackets()
    {
      // Numbers 1–9 cover batching, the two base packet classes, the server-init and
      // connection-closed pairs for master and table, and stream compression setup.
      this.RegisterPacket<SM_BATCHED_PACKET>(1);
      // The base classes MSPacket and TSPacket are registered themselves, not only their
      // subclasses. Every fishbowl packet and FishRankBonus in this document derives from MSPacket
      // and has its own number as well.
      this.RegisterPacket<MSPacket>(2);
      this.RegisterPacket<TSPacket>(3);
      this.RegisterPacket<SM_MASTER_SERVER_INIT>(4);
      this.RegisterPacket<SM_TABLE_SERVER_INIT>(5);
      this.RegisterPacket<SM_MASTER_CONNECTION_CLOSED>(6);
      this.RegisterPacket<SM_TABLE_CONNECTION_CLOSED>(7);
      // The compression request and its confirmation take adjacent numbers 8 and 9. Most later
      // blocks use the same request-then-response pairing.
      this.RegisterPacket<CM_ENABLE_STREAM_COMPRESSION>(8);
      this.RegisterPacket<SM_STREAM_COMPRESSION_ENABLED>(9);
      // The 1000 block holds master-session types: game state, authentication, ping and pong, and
      // the player stat and info data types.
      this.RegisterPacket<SM_GAME_STATE>(1001);
      this.RegisterPacket<CM_MASTER_AUTH>(1002);
      this.RegisterPacket<SM_MASTER_AUTH_RESPONSE>(1003);
      // Ping and pong take 1004/1005 here and 2004/2005 in the table block, so their last digits
      // line up between the two blocks.
      this.RegisterPacket<MASTER_PING>(1004);
      this.RegisterPacket<MASTER_PONG>(1005);
      this.RegisterPacket<PlayerStatsBasePD>(1006);
      this.RegisterPacket<PrivatePlayerInfoBasePD>(1007);
      this.RegisterPacket<PublicPlayerInfoBasePD>(1008);
      // The numbers 1009–1012 hold updates to chips, experience, premium currency and VIP badge.
      // After the skipped 1013 come ad and client-update messages; the ad key request at 1017 is
      // the only request in that stretch.
      this.RegisterPacket<SM_CHIPS_UPDATED>(1009);
      this.RegisterPacket<SM_EXP_UPDATED>(1010);
      this.RegisterPacket<SM_PREMIUM_CURRENCY_UPDATED>(1011);
      this.RegisterPacket<SM_VIP_BADGE>(1012);
      this.RegisterPacket<SM_HIDE_ADS>(1014);
      this.RegisterPacket<SM_CLIENT_UPDATE_REWARD>(1015);
      this.RegisterPacket<SM_CLIENT_UPDATE_AVAIL>(1016);
      this.RegisterPacket<CM_UPDATE_AD_KEY>(1017);
      // The 2000 block repeats the master handshake for the table server, with 2003 left unused
      // between the auth response and the ping.
      this.RegisterPacket<CM_TABLE_AUTH>(2001);
      this.RegisterPacket<SM_TABLE_AUTH_RESPONSE>(2002);
      this.RegisterPacket<TABLE_PING>(2004);
      this.RegisterPacket<TABLE_PONG>(2005);
      // The daily-reward block registers its two config data types before the message that carries
      // them.
      this.RegisterPacket<DailyRewardConfigPacketData>(3001);
      this.RegisterPacket<DayConfigPacketData>(3002);
      this.RegisterPacket<SM_DAILY_REWARD>(3003);
      // The 4000 block mixes store requests, their configuration data types and the result and
      // sale messages. Numbers 4012–4015 continue it with further purchase and daily-sale types.
      this.RegisterPacket<CM_GOOGLE_APP_PURCHASE>(4001);
      this.RegisterPacket<CM_ITUNES_VERIFY_TRANSACTION>(4002);
      this.RegisterPacket<PurchaseConfigPacketData>(4003);
      this.RegisterPacket<SM_PURCHASES_CONFIGURATION>(4004);
      this.RegisterPacket<SM_PURCHASE_RESULT>(4005);
      this.RegisterPacket<SalePacketData>(4006);
      this.RegisterPacket<CM_UNLOCK_SALE>(4007);
      this.RegisterPacket<SM_REMOVE_SALE>(4008);
      this.RegisterPacket<SM_SALES_CONFIGURATION>(4009);
      this.RegisterPacket<SM_SALE_UNLOCK_FAILED>(4010);
      this.RegisterPacket<SM_UNLOCKED_SALE>(4011);
      this.RegisterPacket<CM_PREMIUM_PURCHASE>(4012);
      this.RegisterPacket<CM_DAILY_PURCHASE>(4013);
      this.RegisterPacket<DailySaleData>(4014);
      this.RegisterPacket<SM_DAILY_SALES>(4015);
      // Blocks 5000 to 14000 each hold one small feature. Inside a block the request usually comes
      // first, any entry or data type next and the response last, as in 5001–5003.
      this.RegisterPacket<CM_REQUEST_LEADERBOARD>(5001);
      this.RegisterPacket<LeaderboardEntry>(5002);
      this.RegisterPacket<SM_LEADERBOARD>(5003);
      // Push-notification types use 6001 for a single request, then 7001–7002 for the click and
      // key-consumption messages.
      this.RegisterPacket<CM_REGISTER_DEVICE_PUSH_NOTIFICATION>(6001);
      this.RegisterPacket<CM_PUSH_NOTIFICATION_CLICKED>(7001);
      this.RegisterPacket<SM_CONSUME_PUSHNOTIFICATION_KEY>(7002);
      // Numbers 8001–8002 register the announcement link data type ahead of the announcement
      // message.
      this.RegisterPacket<AnnouncementLinkInfoPD>(8001);
      this.RegisterPacket<SM_ANNOUNCEMENT>(8002);
      // In the 9000 friend block the three requests come first (9001–9003), then the data type,
      // then eight server messages through 9011.
      this.RegisterPacket<CM_FRIEND_INVITATION_RESPONSE>(9001);
      this.RegisterPacket<CM_REMOVE_FRIEND>(9002);
      this.RegisterPacket<CM_SEND_FRIEND_INVITATION>(9003);
      this.RegisterPacket<FriendDataBasePD>(9004);
      this.RegisterPacket<SM_FRIEND_INVITATION>(9005);
      this.RegisterPacket<SM_FRIEND_INVITATION_DENIED>(9006);
      this.RegisterPacket<SM_FRIEND_INVITATION_RESPONSE>(9007);
      this.RegisterPacket<SM_FRIEND_LOGGED_IN>(9008);
      this.RegisterPacket<SM_FRIEND_LOGGED_OUT>(9009);
      this.RegisterPacket<SM_FRIEND_PENDING_REQUESTS>(9010);
      this.RegisterPacket<SM_REMOVE_FRIEND>(9011);
      // Invite and referral types use 13000 and 14000; the numbering jumps from 9011 straight to
      // 13001.
      this.RegisterPacket<CM_FB_INVITES_REQUEST>(13001);
      this.RegisterPacket<SM_FB_INVITE_RESPONSE>(13002);
      this.RegisterPacket<SM_REWARD_FOR_INVITED_FRIEND>(14001);
      this.RegisterPacket<CM_CLAIM_REFERRAL_REWARD>(14002);
      this.RegisterPacket<SM_CLAIM_REFERRAL_REWARD_RESPONSE>(14003);
      // The clan block opens with ten data types at 60001–60010, requests at 60011–60035 and
      // server messages at 60036–60091. Each of these three runs is sorted by type name, so
      // putting a new type in the middle would shift existing numbers.
      this.RegisterPacket<ChatMessagePD>(60001);
      this.RegisterPacket<ClanBuffPD>(60002);
      this.RegisterPacket<ClanDonationInfoPD>(60003);
      this.RegisterPacket<ClanEventLogEntryPD>(60004);
      this.RegisterPacket<ClanForgePD>(60005);
      this.RegisterPacket<ClanInvitationPD>(60006);
      this.RegisterPacket<ClanJoinRequestInfoPD>(60007);
      this.RegisterPacket<ClanMemberInfoPD>(60008);
      this.RegisterPacket<ClanSearchResultEntryPD>(60009);
      this.RegisterPacket<TicketRequestPD>(60010);
      this.RegisterPacket<CM_ACCEPT_CLAN_INVITATION>(60011);
      this.RegisterPacket<CM_ACCEPT_REJECT_CLAN_JOIN_REQUEST>(60012);
      this.RegisterPacket<CM_CHANGE_CLAN_ANNOUNCEMENT>(60013);
      this.RegisterPacket<CM_CHANGE_CLAN_DESCRIPTION>(60014);
      this.RegisterPacket<CM_CHANGE_CLAN_VISIBILITY_SETTINGS>(60015);
      this.RegisterPacket<CM_CLAN_CREATION_SETTINGS>(60016);
      this.RegisterPacket<CM_CLAN_DATA_SUBSCRIPTION>(60017);
      this.RegisterPacket<CM_CREATE_CLAN>(60018);
      this.RegisterPacket<CM_DONATE_GOLD_FOR_BUFF_ACTIVATION>(60019);
      this.RegisterPacket<CM_DONATE_GOLD_FOR_CLAN_ITEM_FORGE>(60020);
      this.RegisterPacket<CM_DONATE_GOLD_FOR_CLAN_LEVEL>(60021);
      this.RegisterPacket<CM_DONATE_ITEM_FOR_CLAN_ITEM_FORGE>(60022);
      this.RegisterPacket<CM_DONATE_ITEM_FOR_CLAN_LEVEL>(60023);
      this.RegisterPacket<CM_DONATE_TICKET>(60024);
      this.RegisterPacket<CM_EQUIP_CLAN_HAT>(60025);
      this.RegisterPacket<CM_INVITE_PLAYER>(60026);
      this.RegisterPacket<CM_JOIN_CLAN>(60027);
      this.RegisterPacket<CM_KICK_CLAN_MEMBER>(60028);
      this.RegisterPacket<CM_LEAVE_CLAN>(60029);
      this.RegisterPacket<CM_MORE_CHAT_MESSAGES>(60030);
      this.RegisterPacket<CM_MORE_CLAN_LOG_ENTRIES>(60031);
      this.RegisterPacket<CM_REJECT_CLAN_INVITATION>(60032);
      this.RegisterPacket<CM_REQUEST_TICKET_FROM_CLAN>(60033);
      this.RegisterPacket<CM_SEARCH_CLANS>(60034);
      this.RegisterPacket<CM_SEND_CHAT_MESSAGE>(60035);
      // The server-message run continues in name order up to SM_VISIBILITY_SETTINGS_CHANGE_RESULT
      // at 60091. Any new clan type belongs after the block's end.
      this.RegisterPacket<SM_ACCEPT_CLAN_INVITATION_FAILED>(60036);
      this.RegisterPacket<SM_ACCEPT_CLAN_INVITATION_SUCCESS>(60037);
      this.RegisterPacket<SM_ACCEPT_JOIN_REQUEST_FAILED>(60038);
      this.RegisterPacket<SM_CHANGE_CLAN_ANNOUNCEMENT_RESULT>(60039);
      this.RegisterPacket<SM_CHAT_MESSAGES_LIST>(60040);
      this.RegisterPacket<SM_CLAN_ANNOUNCEMENT>(60041);
      this.RegisterPacket<SM_CLAN_BUFF_ACTIVATED>(60042);
      this.RegisterPacket<SM_CLAN_BUFF_DEACTIVATED>(60043);
      this.RegisterPacket<SM_CLAN_BUFF_LIST>(60044);
      this.RegisterPacket<SM_CLAN_BUFF_UPDATE_DONATION>(60045);
      this.RegisterPacket<SM_CLAN_BUFF_UPDATE_UNLOCK>(60046);
      this.RegisterPacket<SM_CLAN_CREATION_FAILED>(60047);
      this.RegisterPacket<SM_CLAN_CREATION_SETTINGS>(60048);
      this.RegisterPacket<SM_CLAN_CREATION_SUCCEEDED>(60049);
      this.RegisterPacket<SM_CLAN_DESCRIPTION>(60050);
      this.RegisterPacket<SM_CLAN_EVENT_LOG>(60051);
      this.RegisterPacket<SM_CLAN_FORGE_INFO>(60052);
      this.RegisterPacket<SM_CLAN_FORGE_ITEM_GOLD_UPDATE>(60053);
      this.RegisterPacket<SM_CLAN_FORGE_ITEM_INGREDIENT_UPDATE>(60054);
      this.RegisterPacket<SM_CLAN_FORGE_ITEM_STATUS_UPDATE>(60055);
      this.RegisterPacket<SM_CLAN_INVITATIONS_LIST>(60056);
      this.RegisterPacket<SM_CLAN_JOIN_REQUEST_LIST>(60057);
      this.RegisterPacket<SM_CLAN_LEVEL>(60058);
      this.RegisterPacket<SM_CLAN_MEMBERS_LIST>(60059);
      this.RegisterPacket<SM_CLAN_MEMBERS_ONLINE_COUNT>(60060);
      this.RegisterPacket<SM_CLAN_MEMBER_UPDATE_ONLINE>(60061);
      this.RegisterPacket<SM_CLAN_MEMBER_UPDATE_ROLE>(60062);
      this.RegisterPacket<SM_CLAN_MEMBER_UPDATE_TROPHIES>(60063);
      this.RegisterPacket<SM_CLAN_SEARCH_RESULT>(60064);
      this.RegisterPacket<SM_CLAN_SETTINGS>(60065);
      this.RegisterPacket<SM_CLAN_STATS>(60066);
      this.RegisterPacket<SM_CLAN_TROPHIES_COUNT>(60067);
      this.RegisterPacket<SM_CLAN_VISIBILITY_SETTINGS>(60068);
      this.RegisterPacket<SM_DONATE_TICKET_RESULT>(60069);
      this.RegisterPacket<SM_EQUIPPED_CLAN_HAT>(60070);
      this.RegisterPacket<SM_INVITE_PLAYER_RESULT>(60071);
      this.RegisterPacket<SM_JOINED_OPEN_CLAN>(60072);
      this.RegisterPacket<SM_JOIN_CLAN_FAILED>(60073);
      this.RegisterPacket<SM_KICK_CLAN_MEMBER_RESULT>(60074);
      this.RegisterPacket<SM_LEAVE_CLAN_RESULT>(60075);
      this.RegisterPacket<SM_NEW_CHAT_MESSAGE>(60076);
      this.RegisterPacket<SM_NEW_CLAN_EVENT_LOG_ENTRY>(60077);
      this.RegisterPacket<SM_NEW_CLAN_JOIN_REQUEST>(60078);
      this.RegisterPacket<SM_NEW_CLAN_MEMBER>(60079);
      this.RegisterPacket<SM_NEW_TICKET_REQUEST>(60080);
      this.RegisterPacket<SM_NEXT_CLAN_LEVEL_GOLD_UPDATE>(60081);
      this.RegisterPacket<SM_NEXT_CLAN_LEVEL_INFO>(60082);
      this.RegisterPacket<SM_NEXT_CLAN_LEVEL_ITEM_UPDATE>(60083);
      this.RegisterPacket<SM_PLACED_CLAN_JOIN_REQUEST>(60084);
      this.RegisterPacket<SM_REMOVE_CLAN_JOIN_REQUEST>(60085);
      this.RegisterPacket<SM_REMOVE_CLAN_MEMBER>(60086);
      this.RegisterPacket<SM_REMOVE_TICKET_REQUEST>(60087);
      this.RegisterPacket<SM_REQUEST_TICKET_FROM_CLAN_RESPONSE>(60088);
      this.RegisterPacket<SM_TICKET_REQUEST_LIST>(60089);
      this.RegisterPacket<SM_TICKET_REQUEST_UPDATE>(60090);
      this.RegisterPacket<SM_VISIBILITY_SETTINGS_CHANGE_RESULT>(60091);
      this.RegisterPacket<SM_NEW_CLAN_INVITATION>(60092);
      // From 60092 the clan block grows at its end in no name order. Invitation, quest, hat,
      // leader-transfer, stats, kick, chat id, join-request count, quest settings and ranking
      // types take 60092–60106.
      this.RegisterPacket<SM_CLAN_QUEST_INFO>(60093);
      this.RegisterPacket<SM_CLAN_QUEST_UPDATE>(60094);
      this.RegisterPacket<CM_UNLOCKED_HATS>(60095);
      this.RegisterPacket<SM_UNLOCKED_HATS>(60096);
      this.RegisterPacket<CM_TRANSFER_CLAN_LEADER>(60097);
      this.RegisterPacket<SM_CLAN_LEADER_CHANGED>(60098);
      this.RegisterPacket<SM_CLAN_STATS_UPDATE>(60099);
      this.RegisterPacket<SM_KICKED_OUT_FROM_CLAN>(60100);
      this.RegisterPacket<SM_NEWEST_CHAT_MESSAGE_ID>(60101);
      this.RegisterPacket<SM_PENDING_CLAN_JOIN_REQUESTS_CNT>(60102);
      this.RegisterPacket<SM_CLAN_QUESTS_SETTINGS>(60103);
      this.RegisterPacket<ClanRankingsEntry>(60104);
      this.RegisterPacket<CM_REQUEST_CLAN_RANKINGS>(60105);
      this.RegisterPacket<SM_CLAN_RANKING>(60106);
      // Two data types sit alone at 62001–62002, between the clan block and the 63000 block.
      // FishRankBonus is the bonus and modifier pair shown in this document.
      this.RegisterPacket<FishRankBonus>(62001);
      this.RegisterPacket<DeathMatchEndEntry>(62002);
      // The 63000 block starts at 63003 with skill-cast server messages (63003–63010), again in
      // name order.
      this.RegisterPacket<SM_ABNORMAL_STATE_UPDATE>(63003);
      this.RegisterPacket<SM_ABNORMAL_STATE_UPDATES>(63004);
      this.RegisterPacket<SM_AREA_SKILL_CAST>(63005);
      this.RegisterPacket<SM_CAST_ACTIVE_SKILL>(63006);
      this.RegisterPacket<SM_CIRCLE_SECTOR_AREA_SKILL_CAST>(63007);
      this.RegisterPacket<SM_SKILL_CAST>(63008);
      this.RegisterPacket<SM_SOLAR_FLARE>(63009);
      this.RegisterPacket<SM_TOGGLE_SKILL_CAST>(63010);
      // World and eater data types, Vector2 among them, take 63011–63026 sorted by name. Requests
      // follow at 63027–63034 and server messages at 63035–63051, each run sorted the same way.
      this.RegisterPacket<EaterData>(63011);
      this.RegisterPacket<EaterEatEater>(63012);
      this.RegisterPacket<EaterEatFishEgg>(63013);
      this.RegisterPacket<EaterEatFoods>(63014);
      this.RegisterPacket<EaterEatSpecialObject>(63015);
      this.RegisterPacket<EaterEats>(63016);
      this.RegisterPacket<EaterFoodUpdateData>(63017);
      this.RegisterPacket<EaterMovementUpdateData>(63018);
      this.RegisterPacket<FishEggData>(63019);
      this.RegisterPacket<FoodData>(63020);
      this.RegisterPacket<SeaWeedData>(63021);
      this.RegisterPacket<SettingsData>(63022);
      this.RegisterPacket<SpecialObjectData>(63023);
      this.RegisterPacket<Vector2>(63024);
      this.RegisterPacket<WorldData>(63025);
      this.RegisterPacket<WorldLeaderboardEntry>(63026);
      this.RegisterPacket<CM_BACK_TO_LOBBY>(63027);
      this.RegisterPacket<CM_MOVE_TOWARD_POINT>(63028);
      this.RegisterPacket<CM_POP_FISH_EGG>(63029);
      this.RegisterPacket<CM_REQUEST_EATER_SPLIT>(63030);
      this.RegisterPacket<CM_RESUME>(63031);
      this.RegisterPacket<CM_RESUME_WITH_COINS>(63032);
      this.RegisterPacket<CM_SUICIDE>(63033);
      this.RegisterPacket<CM_UPDATE_DIRECTION>(63034);
      this.RegisterPacket<SM_EATER_EVOLVED>(63035);
      this.RegisterPacket<SM_EATER_LEFT>(63036);
      this.RegisterPacket<SM_EATER_SPAWNED>(63037);
      this.RegisterPacket<SM_EATER_SPLIT>(63038);
      this.RegisterPacket<SM_EATER_TRAPPED>(63039);
      this.RegisterPacket<SM_GAME_OVER>(63040);
      this.RegisterPacket<SM_PLAYER_JOINED_WORLD>(63041);
      this.RegisterPacket<SM_RESUME_MOVEMENT>(63042);
      this.RegisterPacket<SM_RESUME_WITH_COINS_FAILED>(63043);
      this.RegisterPacket<SM_SPAWN_FISH_EGG>(63044);
      this.RegisterPacket<SM_SPAWN_FOOD>(63045);
      this.RegisterPacket<SM_SPAWN_SPECIAL_OBJECT>(63046);
      this.RegisterPacket<SM_WORLD_DELETED>(63047);
      this.RegisterPacket<SM_WORLD_FRAME_UPDATE>(63048);
      this.RegisterPacket<SM_WORLD_GAME_STATE>(63049);
      this.RegisterPacket<SM_WORLD_INFO>(63050);
      this.RegisterPacket<SM_WORLD_LEADERBOARD>(63051);
      // The 64000 block is not sorted by name. Types appear in feature groups, each with
      // consecutive numbers: achievements, client events, portrait, profile, player info, rewards,
      // events, challenges, fish, fishbowl, daily, leaderboards, gifts, friends and play.
      this.RegisterPacket<AchievementReward>(64001);
      this.RegisterPacket<CM_ACHIEVEMENT_DONE>(64002);
      this.RegisterPacket<SM_ACHIEVEMENT_REWARD>(64003);
      this.RegisterPacket<CM_CLIENT_CAMPAIGN_INFO>(64004);
      this.RegisterPacket<CM_CLIENT_EVENT>(64005);
      this.RegisterPacket<CM_CLIENT_EVENT_WITH_VALUE>(64006);
      this.RegisterPacket<CM_QUETTRA_PORTRAIT>(64007);
      this.RegisterPacket<PlayerPortrait>(64008);
      // Numbers 64009 and 64010 are unused, so the profile request and its two responses begin at
      // 64011.
      this.RegisterPacket<CM_PROFILE_REQUEST>(64011);
      this.RegisterPacket<SM_PROFILE_RESPONSE>(64012);
      this.RegisterPacket<SM_PROFILE_NOT_EXIST_RESPONSE>(64013);
      // Player info data types 64014–64017 come just before the SM_PLAYER_INFO message at 64018.
      this.RegisterPacket<EMPrivatePlayerInfoPD>(64014);
      this.RegisterPacket<EMPublicPlayerInfoPD>(64015);
      this.RegisterPacket<EatMePlayerStatsPD>(64016);
      this.RegisterPacket<PlayerStatusPD>(64017);
      this.RegisterPacket<SM_PLAYER_INFO>(64018);
      this.RegisterPacket<SM_FRIEND_JOINED>(64019);
      this.RegisterPacket<CM_UPDATE_FACEBOOK_ID>(64020);
      this.RegisterPacket<SM_FB_CONNECT_REWARD>(64021);
      this.RegisterPacket<CM_SET_PLAYER_NAME>(64022);
      this.RegisterPacket<CM_WATCHED_VIDEO>(64023);
      this.RegisterPacket<CM_LAST_GAME_RESULT_RECEIVED>(64024);
      this.RegisterPacket<CM_TAPJOY_GIVEAWAY>(64025);
      // Numbers 64026–64028 are unused, and the offline reward pair resumes at 64029. Here the
      // server message is numbered before the claim request.
      this.RegisterPacket<SM_OFFLINE_REWARD>(64029);
      this.RegisterPacket<CM_CLAIM_OFFLINE_REWARD>(64030);
      this.RegisterPacket<SM_ITEM_INFO>(64031);
      // Item info, game settings and event types follow at 64031–64037, with the two event reward
      // data types placed before the event messages.
      this.RegisterPacket<SM_GAME_SETTINGS>(64032);
      this.RegisterPacket<EventRewardInfo>(64033);
      this.RegisterPacket<EventReward>(64034);
      this.RegisterPacket<SM_EVENT_INFO>(64035);
      this.RegisterPacket<SM_EVENT_SCORE_UPDATE>(64036);
      this.RegisterPacket<SM_EVENT_END>(64037);
      // Challenge types run 64038–64044: start request and response, update and info messages,
      // claim request and response, then the stage reward data type.
      this.RegisterPacket<CM_CHALLENGE_START>(64038);
      this.RegisterPacket<SM_CHALLENGE_START_RESPONSE>(64039);
      this.RegisterPacket<SM_CHALLENGE_UPDATE>(64040);
      this.RegisterPacket<SM_CHALLENGE_INFO>(64041);
      this.RegisterPacket<CM_CHALLENGE_CLAIM>(64042);
      this.RegisterPacket<SM_CHALLENGE_CLAIM_RESPONSE>(64043);
      this.RegisterPacket<ChallengeStageRewards>(64044);
      // Fish selection, collection, info and rank types run 64045–64053, ending with the rank
      // template and evolution data types.
      this.RegisterPacket<CM_SELECT_FISH>(64045);
      this.RegisterPacket<SM_SELECTED_FISH>(64046);
      this.RegisterPacket<SM_FISH_COLLECTION>(64047);
      this.RegisterPacket<SM_FISH_INFO>(64048);
      this.RegisterPacket<SM_FISH_INFO_UPDATE>(64049);
      this.RegisterPacket<SM_FISH_INFO_STATS_UPDATE>(64050);
      this.RegisterPacket<SM_FISH_INFO_RANK_UPDATE>(64051);
      this.RegisterPacket<FishRankTemplatePacket>(64052);
      this.RegisterPacket<EvolutionDataPacket>(64053);
      this.RegisterPacket<CM_FEED_FISH>(64054);
      this.RegisterPacket<SM_FEED_FISH_RESULT>(64055);
      this.RegisterPacket<CM_SELECT_SKIN>(64056);
      this.RegisterPacket<SM_SELECT_SKIN>(64057);
      this.RegisterPacket<SM_BOUGHT_SKIN>(64058);
      this.RegisterPacket<SM_BOUGHT_SKINS>(64059);
      // Fishbowl types run 64060–64073. The four request types shown in this document take 64060,
      // 64061, 64066 and 64068, and each of their payloads begins with an sbyte slot id.
      this.RegisterPacket<CM_OPEN_FISHBOWL_SLOT>(64060);
      this.RegisterPacket<CM_FORCED_OPEN_FISHBOWL_SLOT>(64061);
      this.RegisterPacket<SM_OPEN_FISHBOWL_SLOT>(64062);
      this.RegisterPacket<CM_UNLOCK_FISHBOWL_SLOT>(64063);
      this.RegisterPacket<SM_UNLOCK_FISHBOWL_SLOT>(64064);
      this.RegisterPacket<SM_FISHBOWL_SLOT>(64065);
      this.RegisterPacket<CM_SPEED_UP_FISHBOWL_SLOT>(64066);
      this.RegisterPacket<SM_SPEED_UP_FISHBOWL_SLOT>(64067);
      this.RegisterPacket<CM_SWAP_EXTRA_FISHBOWL>(64068);
      this.RegisterPacket<SM_FISHBOWL_TEMPLATES>(64069);
      // The four fishbowl data types close the block at 64070–64073, after the template message.
      this.RegisterPacket<FishBowlOpenReward>(64070);
      this.RegisterPacket<FishBowlReward>(64071);
      this.RegisterPacket<FishBowlTemplate>(64072);
      this.RegisterPacket<FishbowlContent>(64073);
      // Daily reward and daily task types follow at 64074–64080.
      this.RegisterPacket<CM_CLAIM_DAILY_REWARD>(64074);
      this.RegisterPacket<SM_CLAIM_DAILY_REWARD>(64075);
      this.RegisterPacket<SM_DAILY_REWARD_INFO>(64076);
      this.RegisterPacket<SM_DAILY_TASK_INFO>(64077);
      this.RegisterPacket<CM_CLAIM_DAILY_TASK_REWARD>(64078);
      this.RegisterPacket<SM_DAILY_TASK_REWARD>(64079);
      this.RegisterPacket<SM_DOUBLE_COIN_DAY_STATE>(64080);
      this.RegisterPacket<LeaderboardRewardInfo>(64081);
      this.RegisterPacket<SM_LEADERBOARDS_REWARDS>(64082);
      this.RegisterPacket<SM_TOURNAMENT_INFO>(64083);
      // Gift and karma types occupy 64084–64089, then player status and friend types take
      // 64090–64095.
      this.RegisterPacket<CM_GIVE_GIFT>(64084);
      this.RegisterPacket<SM_GIVE_GIFT_RESPONSE>(64085);
      this.RegisterPacket<SM_KARMA_UPDATE>(64086);
      this.RegisterPacket<SM_SELF_GIFT_COUNT>(64087);
      this.RegisterPacket<CM_CLAIM_GIFT_ITEM>(64088);
      this.RegisterPacket<SM_CLAIM_GIFT_RESPONSE>(64089);
      this.RegisterPacket<CM_PLAYERS_STATUS>(64090);
      this.RegisterPacket<CM_PLAYERS_STATUS_EX>(64091);
      this.RegisterPacket<SM_PLAYERS_STATUS>(64092);
      this.RegisterPacket<FriendPD>(64093);
      this.RegisterPacket<SM_FRIEND_INFO>(64094);
      this.RegisterPacket<SM_NEW_FRIEND_DATA>(64095);
      // Types with the PWF_ prefix take 64096–64099 as two request-and-response pairs.
      this.RegisterPacket<CM_PWF_SET_STATE>(64096);
      this.RegisterPacket<SM_PWF_STATE_UPDATE>(64097);
      this.RegisterPacket<CM_PWF_START_GAME>(64098);
      this.RegisterPacket<SM_PWF_START_GAME>(64099);
      this.RegisterPacket<SM_SKILL_INFO>(64100);
      // Play requests for the different modes sit at 64101–64104, followed by their failure and
      // response messages. World-region types and one more failure response close the list.
      this.RegisterPacket<CM_PLAY>(64101);
      this.RegisterPacket<CM_PLAY_WITH_FRIEND>(64102);
      this.RegisterPacket<CM_PLAY_CHALLENGE>(64103);
      this.RegisterPacket<CM_PLAY_TOURNAMENT>(64104);
      this.RegisterPacket<SM_PLAY_TOURNAMENT_FAILED>(64105);
      this.RegisterPacket<SM_PLAY_RESPONSE>(64106);
      this.RegisterPacket<SM_DEATH_MATCH_END>(64107);
      this.RegisterPacket<SM_WORLD_REGIONS>(64108);
      this.RegisterPacket<WorldRegionData>(64109);
      this.RegisterPacket<WorldRegionBackgroundFishData>(64110);
      // At 64111 this is the highest number registered, so a type appended at the end would take
      // 64112.
      this.RegisterPacket<SM_PLAY_FAILED_RESPONSE>(64111);
    }
  }
}
