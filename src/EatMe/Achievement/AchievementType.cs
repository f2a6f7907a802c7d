namespace EatMe.Achievement
{
    /// <summary>
    /// Achievement groups; the achievement table names them in its second column.
    /// </summary>
    public enum AchievementType
    {
        FishSize,
        Split,
        LayEgg,
        EatFish,
        LeaderBoardPos,
        GamePlay,
        BombTrap,
        EatEgg,
        CoinCollect,
        FishCollect
    }
}
