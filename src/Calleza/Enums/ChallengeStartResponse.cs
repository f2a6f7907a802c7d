
/*
 * Results of starting a challenge; SUCCESS is 0, the default value.
 */
namespace Calleza.Enums
{
    public enum ChallengeStartResponse
    {
        SUCCESS,
        NOT_ENOUGH_CURRNCY,
        ALREADY_STARTED,
        INVALID,
        ERROR,
    }
}
