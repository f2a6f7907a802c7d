/*
 * Four intro topics valued 0 to 3, from SPLIT_BUTTON to LEADERBOARD.
 */
namespace EatMe.Tutorial
{
    public enum IntroType
    {
        SPLIT_BUTTON,
        SKILL_BUTTON,
        TIMER,
        LEADERBOARD
    }
}
