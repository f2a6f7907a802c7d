/*
 * Updates one member's last-online time, as a long player id then a long timestamp. Both are read
 * and written in that order, before the MSPacket base fields. This code does not fix the
 * timestamp's unit.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_MEMBER_UPDATE_ONLINE : MSPacket
	{
		public long playerId;
		public long lastOnlineTimestamp;
		

		public SM_CLAN_MEMBER_UPDATE_ONLINE()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			playerId = protocol.ReadLong(buffer);
			lastOnlineTimestamp = protocol.ReadLong(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, playerId);
			protocol.WriteLong(buffer, lastOnlineTimestamp);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
