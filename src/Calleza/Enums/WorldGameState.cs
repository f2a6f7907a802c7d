/*
 * Phases of a world game: WAITING 0, COUNTDOWN 1, STARTED 2.
 */
namespace Calleza.Enums
{
    public enum WorldGameState
    {
        WAITING,
        COUNTDOWN,
        STARTED
    }
}// namespace Calleza.Enums
