using BranoVex.Network;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Scripts.GameData;

namespace Assets.EatMe.Scripts.PlayingTogether
{
	/// <summary>
	/// Opens a game room for friends: tells the server this player hosts one, so friends see it and can join.
	/// </summary>
	public class CreateFriendsRoomService : Singleton<CreateFriendsRoomService>
	{
		public void Initialization()
		{
			Server.INSTANCE.SendPacket(new CM_PWF_SET_STATE { state = PWF_STATE.HOST, hostId = GameDataContainer.PlayerData.PlayerId });
		}
	}
}
