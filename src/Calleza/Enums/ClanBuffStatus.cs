/*
 * States of a clan buff, valued 0 to 2 in declaration order.
 */
namespace Calleza.Enums
{
    public enum ClanBuffStatus
    {
        LOCKED,
        IN_PROGRESS,
        ACTIVATED
    }
}
