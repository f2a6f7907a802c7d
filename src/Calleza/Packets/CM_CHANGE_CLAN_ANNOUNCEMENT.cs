/*
 * Carries the new clan announcement text as one string, handled ahead of the base class's data on
 * both reading and writing.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_CHANGE_CLAN_ANNOUNCEMENT : MSPacket 
	{
		public string newAnnouncement;

		public CM_CHANGE_CLAN_ANNOUNCEMENT() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			newAnnouncement = protocol.ReadString(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// A null newAnnouncement goes straight to WriteString; nothing here checks or trims
			// it.
			protocol.WriteString(buffer, newAnnouncement);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
