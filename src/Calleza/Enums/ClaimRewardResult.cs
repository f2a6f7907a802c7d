/*
 * Outcomes of claiming a reward, valued 0 to 2 with SUCCESS first.
 */
namespace Calleza.Enums
{
    public enum ClaimRewardResult
    {
        SUCCESS,
        INVALID,
        OUT_OF_FISHBOWL_SLOTS,
    }
}
