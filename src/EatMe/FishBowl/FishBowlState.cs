/*
 * Four bowl slot states, valued 0 to 3 from EMPTY to UNLOCKED, so a default value is EMPTY.
 */
namespace EatMe.FishBowl
{
    public enum FishBowlState
    {
        EMPTY,
        LOCKED,
        OPENING,
        UNLOCKED
    }
}
