/*
 * Pearl item kinds: COMMON_PERL 0, UNCOMMON_PERL 1, RARE_PERL 2.
 */
namespace Calleza.Enums
{
    public enum ItemType
    {
        COMMON_PERL,
        UNCOMMON_PERL,
        RARE_PERL,
    }
}
