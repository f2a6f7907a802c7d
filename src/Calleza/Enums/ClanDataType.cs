/*
 * Kinds of clan data, numbered implicitly in declaration order from 0.
 */
namespace Calleza.Enums
{
    public enum ClanDataType
    {
        LEVEL,
        ONLINE_MEMBERS_CNT,
        TROPHIES,
        CLAN_DESCRIPTION,
        ANNOUNCEMENT,
        CHAT,
        JOIN_REQUESTS,
        TICKET_REQUESTS,
        ACTIVE_QUESTS,
        MEMBERS_LIST,
        CLAN_STATS,
        EVENT_LOG,
        VISIBILITY_SETTINGS,
        LEVEL_UP_DETAILS,
        FORGE_DETAILS,
        CLAN_BUFFS_DETAILS,
        RESERVED_1,
        RESERVED_2,
        RESERVED_3,
        RESERVED_4,
        RESERVED_5,
        RESERVED_6,
        RESERVED_7,
        RESERVED_8,
        RESERVED_9,
        RESERVED_10,
        RESERVED_11,
        RESERVED_12,
        /// <summary>
        /// These two members follow the twelve reserved slots, which hold 16 to 27, so they take
        /// values 28 and 29.
        /// </summary>
        CLAN_CHAT_LATEST_ID,
        CLAN_PENDING_JOIN_REQUESTS_CNT,
    }
}
