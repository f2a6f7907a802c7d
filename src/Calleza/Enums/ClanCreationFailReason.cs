/*
 * Reasons a clan creation attempt can fail, from gold and name checks to disabled features.
 * Implicit values run from 0 to 13, and no member stands for success.
 */
namespace Calleza.Enums
{
    public enum ClanCreationFailReason
    {
        NOT_ENOUGH_GOLD,
        FORBIDDEN_NAME,
        INVALID_NAME_LENGTH,
        FORBIDDEN_DESCRIPTION,
        INVALID_DESCRIPTION_LENGTH,
        SERVER_ERROR,
        UNKNOWN_ERROR,
        ALREADY_IN_CLAN,
        ANOTHER_REQUEST_IN_PROGRESS,
        CLANS_ARE_DISABLED,
        CLAN_CREATION_DISABLED,
        OPEN_CLANS_DISABLED,
        CLOSED_CLANS_DISABLED,
        PRIVATE_CLANS_DISABLED
    }
}
