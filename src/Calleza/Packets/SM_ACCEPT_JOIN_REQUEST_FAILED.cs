/*
 * Carries only a ClanJoinRequestAcceptFailureReason, decoded through ReadEnum and written as a
 * single byte before the base class's data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using Calleza.Enums;

namespace Calleza.Packets
{
	public class SM_ACCEPT_JOIN_REQUEST_FAILED : MSPacket 
	{
		public ClanJoinRequestAcceptFailureReason reason;

		public SM_ACCEPT_JOIN_REQUEST_FAILED() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			reason = (ClanJoinRequestAcceptFailureReason)protocol.ReadEnum(buffer, typeof(ClanJoinRequestAcceptFailureReason));
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// The cast keeps the low eight bits, so a reason of 257 would be written as 1.
			protocol.WriteByte(buffer, (byte)reason);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
