/*
 * Carries a clan id as a long and a ClanJoinFailReason, decoded through ReadEnum and encoded as
 * one byte, before the base class's data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using Calleza.Enums;

namespace Calleza.Packets
{
	public class SM_ACCEPT_CLAN_INVITATION_FAILED : MSPacket 
	{
		public long clanId;
		public ClanJoinFailReason reason;

		public SM_ACCEPT_CLAN_INVITATION_FAILED() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			clanId = protocol.ReadLong(buffer);
			reason = (ClanJoinFailReason)protocol.ReadEnum(buffer, typeof(ClanJoinFailReason));
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, clanId);
			// Reason values must fit in 0 to 255 or the cast sends only their low eight bits.
			protocol.WriteByte(buffer, (byte)reason);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
