/*
 * Carries the id of the clan whose invitation is declined as one long, read and written before the
 * base class's data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_REJECT_CLAN_INVITATION : MSPacket 
	{
		public long clanId;

		public CM_REJECT_CLAN_INVITATION() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// Must stay in step with the single WriteLong below.
			clanId = protocol.ReadLong(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, clanId);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
