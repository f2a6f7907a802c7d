/*
 * Friend activity levels with explicit values; NEW is 0, below NONE at 1.
 */
namespace Calleza.Enums
{
    public enum FriendActivity
    {
        NEW = 0,
        NONE = 1,
        LOW = 2,
        NORMAL = 3,
        HIGH = 4,
    }
}
