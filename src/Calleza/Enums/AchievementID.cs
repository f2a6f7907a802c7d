/*
 * Names achievement identifiers grouped by theme: fish size, splitting, eggs, eating fish,
 * leaderboard, games played, bomb traps, coins and fish types. Their implicit values run from 0 to
 * 25 in declaration order.
 */
namespace Calleza.Enums
{
    public enum AchievementID
    {
        FishSize500,
        FishSize1500,
        FishSize4000,
        SplitCount2,
        SplitCount6,
        LayEgg1,
        LayEgg100,
        LayEgg1000,
        EatFish1,
        EatFish100,
        EatFish1000,
        LBoardTop5FirstTime,
        LBoardTopPos10Time,
        LBoardTop2Cont5Time,
        GamePlay10,
        GamePlay100,
        GamePlay1000,
        BombTrap5,
        BombTrap100,
        EatEgg10,
        EatEgg1000,
        CollectCoins100,
        CollectCoins5000,
        CollectCoins20000,
        FishType8,
        FishType15
    }
}
