/*
 * Fish lock state with two values, LOCKED 0 and BREEDING 1.
 */
namespace Calleza.Enums
{
    public enum FishState
    {
        LOCKED,     // Locked
        BREEDING    // Unlocked
    }
}
