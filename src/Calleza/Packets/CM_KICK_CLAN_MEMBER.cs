/*
 * Carries the id of the member to remove as one long, placed before the base class's data on both
 * sides.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_KICK_CLAN_MEMBER : MSPacket 
	{
		public long playerId;

		public CM_KICK_CLAN_MEMBER() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// Read first to mirror WritePacketData.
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
