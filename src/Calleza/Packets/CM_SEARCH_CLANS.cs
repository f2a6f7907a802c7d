/*
 * Carries a search name as a string and a ClanFilterOption, the latter read through ReadEnum and
 * written as one byte, ahead of the base class's data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using Calleza.Enums;

namespace Calleza.Packets
{
	public class CM_SEARCH_CLANS : MSPacket 
	{
		public string name;
		public ClanFilterOption filter;

		public CM_SEARCH_CLANS() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			name = protocol.ReadString(buffer);
			filter = (ClanFilterOption)protocol.ReadEnum(buffer, typeof(ClanFilterOption));
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteString(buffer, name);
			// The byte cast drops any bits above the lowest eight of the filter value.
			protocol.WriteByte(buffer, (byte)filter);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
