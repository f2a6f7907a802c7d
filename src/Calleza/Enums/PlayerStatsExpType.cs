/*
 * Player stat experience sources, EVO 0 to KILL_STREAKS 3, with MAX at 4.
 */
namespace Calleza.Enums
{
    public enum PlayerStatsExpType
    {
        EVO,
        FOOD,
        KILLS,
        KILL_STREAKS,
        MAX
    }
}
