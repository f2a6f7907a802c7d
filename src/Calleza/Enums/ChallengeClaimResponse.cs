/*
 * Results of claiming a challenge; SUCCESS is 0, the default value.
 */
namespace Calleza.Enums
{
    public enum ChallengeClaimResponse
    {
        SUCCESS,
        INVALID,
        ERROR,
    }
}
