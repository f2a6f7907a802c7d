/*
 * Gift operation outcome with ERROR at 0, so an unset value reads as ERROR.
 */
namespace Calleza.Enums
{
    public enum GiftResult
    {
        ERROR,
        SUCCESS,
        INVALID
    }
}
