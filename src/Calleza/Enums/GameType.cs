/*
 * Game modes with explicit values: TOURNAMENT 0, DEATH_MATCH 1, PRACTICE 2.
 */
namespace Calleza.Enums
{
    public enum GameType
    {
        TOURNAMENT = 0,
        DEATH_MATCH = 1,
        PRACTICE = 2,
    }
}
