/*
 * Clan visibility settings: OPEN 0, CLOSE 1, PRIVATE 2, then RES_ entries 3–7.
 */
namespace Calleza.Enums
{
    public enum ClanVisibility
    {
        OPEN,
        CLOSE,
        PRIVATE,
        RES_1,
        RES_2,
        RES_3,
        RES_4,
        RES_5,
    }
}
