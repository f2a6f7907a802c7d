using BranoVex.Network;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;

namespace Assets.EatMe.Scripts.PlayingTogether
{
	/// <summary>
	/// Joins a friend's game room: tells the server this player is a peer of that host and waits, in the
	/// join popup, until the host starts the game (FriendService handles SM_PWF_START_GAME) or closes the room.
	/// </summary>
	public class JoinFriendsRoomService : Singleton<JoinFriendsRoomService>
	{
		private const long NO_HOST = -1;

		private long hostId = NO_HOST;

		/// <summary>
		/// The host whose game start this player waits for; 0 once the game has started.
		/// </summary>
		public long GetHostIdTemp { get; set; }

		public long GetHostId()
		{
			return hostId;
		}

		public void Initialization(long friendId)
		{
			hostId = friendId;
			GetHostIdTemp = friendId;
			Server.INSTANCE.SendPacket(new CM_PWF_SET_STATE { state = PWF_STATE.PEER, hostId = friendId });
			PopupController<JoinFriendsRoomPopupController>.Instance.Show();
		}

		/// <summary>
		/// Leaves the room this player joined (the popup's cancel).
		/// </summary>
		public void LeaveRoom()
		{
			Server.INSTANCE.SendPacket(new CM_PWF_SET_STATE { state = PWF_STATE.NONE, hostId = NO_HOST });
			FriendsGameRoomClosed();
		}

		public void FriendsGameRoomClosed()
		{
			hostId = NO_HOST;
			GetHostIdTemp = 0L;
			PopupController<JoinFriendsRoomPopupController>.Instance.CloseWindow();
		}
	}
}
