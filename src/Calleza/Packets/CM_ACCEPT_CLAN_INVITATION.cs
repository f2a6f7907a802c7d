/*
 * Carries one clan id as a long; reading and writing each handle it before delegating to the base
 * class.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_ACCEPT_CLAN_INVITATION : MSPacket 
	{
		public long clanId;

		public CM_ACCEPT_CLAN_INVITATION() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// Must stay first here, matching the write order, or the base data would be read from
			// the wrong offset.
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
