using System;

namespace EatMe.FriendList
{
    /// <summary>
    /// A friend's request to play together, valid until InvitationExpireTime.
    /// </summary>
    public class GameInvitation
    {
        public readonly long HostId;
        public readonly string HostName;
        public readonly DateTime InvitationExpireTime;

        public GameInvitation(long hostId, string hostName, DateTime invitationExpireTime)
        {
            HostId = hostId;
            HostName = hostName;
            InvitationExpireTime = invitationExpireTime;
        }
    }
}
