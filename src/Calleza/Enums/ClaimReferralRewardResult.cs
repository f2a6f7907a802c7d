/*
 * Outcomes of claiming a referral reward. SUCCESS is last at 2, so an unset value reads as
 * ALREADY_RECEIVED.
 */
namespace Calleza.Enums
{
    public enum ClaimReferralRewardResult
    {
        ALREADY_RECEIVED,
        LIMIT_NOT_REACHED,
        SUCCESS,
    }
}
