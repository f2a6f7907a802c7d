using EatMe.FishCollection;

namespace EatMe.Tutorial
{
    /// <summary>
    /// One required-item cell of the tutorial pages; it shows an ItemRequiredStatus the way the
    /// fish page's parts slot does.
    /// </summary>
    public class ItemView : PartsView
    {
    }
}
