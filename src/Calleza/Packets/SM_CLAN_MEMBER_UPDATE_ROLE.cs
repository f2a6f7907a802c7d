/*
 * Updates one member's role as a long player id and an isLeader bool. The order is the same on
 * read and write, and the MSPacket base fields come after.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_MEMBER_UPDATE_ROLE : MSPacket
	{
		public long playerId;
		public bool isLeader;
		

		public SM_CLAN_MEMBER_UPDATE_ROLE()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			playerId = protocol.ReadLong(buffer);
			isLeader = protocol.ReadBool(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, playerId);
			protocol.WriteBool(buffer, isLeader);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
