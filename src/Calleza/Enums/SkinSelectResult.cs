/*
 * Outcome of selecting a skin: SUCCESS 0 or INVALID 1.
 */
namespace Calleza.Enums
{
    public enum SkinSelectResult
    {
        SUCCESS,
        INVALID,
    }
}
