/*
 * Read-only id, display name and activity of a candidate friend entry.
 */
using Calleza.Enums;

namespace EatMe.FriendList
{
    public interface IPotentialFriendData
    {
        long Id { get; }
        string DisplayName { get; }
        FriendActivity Activity { get; }
    }
}
