/*
 * Progress states of a clan item forge, LOCKED 0 to COMPLETED 2.
 */
namespace Calleza.Enums
{
    public enum ClanItemForgeStatus
    {
        LOCKED,
        IN_PROGRESS,
        COMPLETED,
    }
}
