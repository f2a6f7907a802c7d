/*
 * Carries a player id and an accept-or-reject flag; the long is handled before the bool on both
 * sides, and both come before the base class's data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_ACCEPT_REJECT_CLAN_JOIN_REQUEST : MSPacket 
	{
		public long playerId;
		public bool accepted;

		public CM_ACCEPT_REJECT_CLAN_JOIN_REQUEST() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			playerId = protocol.ReadLong(buffer);
			// Read after playerId to mirror the write order.
			accepted = protocol.ReadBool(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, playerId);
			protocol.WriteBool(buffer, accepted);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
