/*
 * Carries a target clan id as a long and a free-text join message as a string, in that order ahead
 * of the base class's data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_JOIN_CLAN : MSPacket 
	{
		public long clanId;
		public string joinMessage;

		public CM_JOIN_CLAN() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			clanId = protocol.ReadLong(buffer);
			// Read second, after the id, matching the write order.
			joinMessage = protocol.ReadString(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, clanId);
			protocol.WriteString(buffer, joinMessage);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
