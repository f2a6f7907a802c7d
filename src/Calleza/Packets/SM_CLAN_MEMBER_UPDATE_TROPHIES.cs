/*
 * Updates one member's trophy count, as a long player id then an int trophy total. They are read
 * and written in the same order and followed by the MSPacket base fields.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_MEMBER_UPDATE_TROPHIES : MSPacket
	{
		public long playerId;
		public int trophies;
		

		public SM_CLAN_MEMBER_UPDATE_TROPHIES()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			playerId = protocol.ReadLong(buffer);
			trophies = protocol.ReadInt(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, playerId);
			protocol.WriteInt(buffer, trophies);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
