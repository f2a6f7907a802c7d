/*
 * Clan list filter choices: OPEN is 0, CLOSED is 1 and ALL is 2.
 */
namespace Calleza.Enums
{
    public enum ClanFilterOption
    {
        OPEN,
        CLOSED,
        ALL,
    }
}
