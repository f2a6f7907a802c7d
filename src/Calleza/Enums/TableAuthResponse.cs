/*
 * Result of table authentication: SUCCESS 0, INVALID_REQUEST 1, ERROR 2.
 */
namespace Calleza.Enums
{
    public enum TableAuthResponse
    {
        SUCCESS,
        INVALID_REQUEST,
        ERROR
    }
}
