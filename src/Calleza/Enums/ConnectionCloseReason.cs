/*
 * Reasons a connection is closed, numbered 0 (NOT_AUTHED) through 9 (TIMED_OUT_IDLE).
 */
namespace Calleza.Enums
{
    public enum ConnectionCloseReason
    {
        NOT_AUTHED,
        END_OF_HANDLING,
        ERROR,
        ENCRYPTION_ERROR,
        SOMEBODY_LOGGED_IN_ON_ACC,
        SERVER_RESTART,
        INCOMPATIBLE,
        KICK,
        BAN,
        TIMED_OUT_IDLE,
    }
}
