/*
 * Evolution state of a fish: LOCKED 0, BREEDING 1, UNLOCKED 2.
 */
namespace Calleza.Enums
{
    public enum FishEvolutionState
    {
        LOCKED,
        BREEDING,
        UNLOCKED,
    }
}
