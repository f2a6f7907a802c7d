/*
 * Scroll view item exposing a read-only id and a settable alpha.
 */
namespace BranoVex.CustomScrollview
{
    public interface ICustomScrollviewItem
    {
        int ItemId { get; }
        float Alpha { get; set; }
    }
}
