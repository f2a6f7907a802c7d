/*
 * Clan level benefit categories: HATS 0, BUFFS 1, QUESTS 2, then RESERVED_ entries.
 */
namespace Calleza.Enums
{
    public enum ClanLevelBenefitType
    {
        HATS,
        BUFFS,
        QUESTS,
        RESERVED_1,
        RESERVED_2,
        RESERVED_3,
        RESERVED_4,
        RESERVED_5,
    }
}
