/*
 * Outcome of leaving a clan: SUCCESS 0, LEADER_CANT_LEAVE 1, UNKNOWN_ERROR 2.
 */
namespace Calleza.Enums
{
    public enum LeaveClanResult
    {
        SUCCESS,
        LEADER_CANT_LEAVE,
        UNKNOWN_ERROR,
    }
}
