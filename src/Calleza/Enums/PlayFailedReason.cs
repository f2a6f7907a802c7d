/*
 * Reasons starting play can fail; UNK_1 to UNK_5 take 4–8 after EMPTY_REGION at 3.
 */
namespace Calleza.Enums
{
    public enum PlayFailedReason
    {
        SERVER_ERROR,
        SERVER_FAILURE,
        DESIRED_SERVER_NOT_EXIST,
        EMPTY_REGION,
        UNK_1,
        UNK_2,
        UNK_3,
        UNK_4,
        UNK_5,
    }
}
