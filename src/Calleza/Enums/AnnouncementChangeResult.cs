/*
 * Outcomes of an announcement change; SUCCESS is 0, the default value.
 */
namespace Calleza.Enums
{
    public enum AnnouncementChangeResult
    {
        SUCCESS,
        NO_PERMISSION,
        NOT_IN_CLAN,
        UNKNOWN_ERROR
    }
}
