/*
 * Carries the id of the player meant to receive the ticket as one long, placed ahead of the base
 * class's data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_DONATE_TICKET : MSPacket 
	{
		public long receivingPlayerId;

		public CM_DONATE_TICKET() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// Read first to match the write order below.
			receivingPlayerId = protocol.ReadLong(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, receivingPlayerId);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
