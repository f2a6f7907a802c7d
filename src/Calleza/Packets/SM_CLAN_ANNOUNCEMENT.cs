/*
 * Carries one announcement string, handled before the base class's data when reading and writing.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_ANNOUNCEMENT : MSPacket 
	{
		public string announcement;

		public SM_CLAN_ANNOUNCEMENT() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			announcement = protocol.ReadString(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// A null announcement is passed to WriteString unchanged; nothing here substitutes a
			// default.
			protocol.WriteString(buffer, announcement);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
