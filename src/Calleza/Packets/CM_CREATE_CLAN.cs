/*
 * Carries the clan name, description and visibility for a new clan, in that fixed order on both
 * read and write, ahead of the base class's data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using Calleza.Enums;

namespace Calleza.Packets
{
	public class CM_CREATE_CLAN : MSPacket 
	{
		public string name;
		public string description;
		public ClanVisibility visibility;

		public CM_CREATE_CLAN() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			name = protocol.ReadString(buffer);
			description = protocol.ReadString(buffer);
			visibility = (ClanVisibility)protocol.ReadEnum(buffer, typeof(ClanVisibility));
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteString(buffer, name);
			protocol.WriteString(buffer, description);
			// Visibility goes out as one byte; values above 255 lose their high bits through the
			// cast.
			protocol.WriteByte(buffer, (byte)visibility);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
