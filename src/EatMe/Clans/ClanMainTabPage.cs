namespace EatMe.Clans
{
    /// <summary>
    /// Tabs of the clan main page, in the order of their buttons.
    /// </summary>
    public enum ClanMainTabPage
    {
        EVENT,
        BUFFS,
        QUEST,
    }
}
