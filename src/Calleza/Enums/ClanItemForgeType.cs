/*
 * Clan forge item kinds; HAT is 0, followed by five RESERVED_ entries.
 */
namespace Calleza.Enums
{
    public enum ClanItemForgeType
    {
        HAT,
        RESERVED_1,
        RESERVED_2,
        RESERVED_3,
        RESERVED_4,
        RESERVED_5,
    }
}
