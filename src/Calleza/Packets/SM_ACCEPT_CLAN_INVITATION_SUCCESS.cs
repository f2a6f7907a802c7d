/*
 * Carries a clan id as a long followed by the clan name as a string, read and written in that
 * order ahead of the base class's data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_ACCEPT_CLAN_INVITATION_SUCCESS : MSPacket 
	{
		public long clanId;
		public string clanName;

		public SM_ACCEPT_CLAN_INVITATION_SUCCESS() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			clanId = protocol.ReadLong(buffer);
			// Read after the id to mirror WritePacketData.
			clanName = protocol.ReadString(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, clanId);
			protocol.WriteString(buffer, clanName);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
