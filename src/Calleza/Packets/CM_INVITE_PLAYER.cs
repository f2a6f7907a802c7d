/*
 * Carries the invited player's id as one long, read and written before the base class's data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_INVITE_PLAYER : MSPacket 
	{
		public long invitedPlayerId;

		public CM_INVITE_PLAYER() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// Stored as received; this class does not check that the id refers to anyone.
			invitedPlayerId = protocol.ReadLong(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, invitedPlayerId);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
