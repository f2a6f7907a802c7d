/*
 * Label and value text for one row of a fish's statistics list.
 */
namespace EatMe.FishCollection
{
    public class FishStatisticsItem
    {
        public string Name;
        public string Statistics;
    }
}
