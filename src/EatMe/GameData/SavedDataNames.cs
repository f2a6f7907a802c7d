/*
 * Four persisted-value names, valued 0 to 3 in declared order.
 */
namespace EatMe.GameData
{
    public enum SavedDataNames
    {
        PLAYER_NAME,
        SELECTED_FISH,
        FIRST_LOGIN,
        LAST_LOGIN,
    }
}
