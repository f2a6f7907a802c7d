/*
 * Carries the id of the player who is to become leader as one long, ahead of the base class's
 * data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_TRANSFER_CLAN_LEADER : MSPacket 
	{
		public long playerId;

		public CM_TRANSFER_CLAN_LEADER() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// Mirrors the lone WriteLong in WritePacketData.
			playerId = protocol.ReadLong(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, playerId);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
