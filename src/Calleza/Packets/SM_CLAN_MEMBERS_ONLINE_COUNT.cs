/*
 * Reports how many clan members are online and the total member count, as two shorts in that
 * order. Nothing here checks that online does not exceed total. The MSPacket base fields follow.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_MEMBERS_ONLINE_COUNT : MSPacket
	{
		public short online;
		public short total;
		

		public SM_CLAN_MEMBERS_ONLINE_COUNT()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			online = protocol.ReadShort(buffer);
			total = protocol.ReadShort(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, online);
			protocol.WriteShort(buffer, total);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
