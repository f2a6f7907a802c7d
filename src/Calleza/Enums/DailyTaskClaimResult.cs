/*
 * Outcome of claiming a daily task: SUCCESS 0 or INVALID 1.
 */
namespace Calleza.Enums
{
    public enum DailyTaskClaimResult
    {
        SUCCESS,
        INVALID
    }
}
