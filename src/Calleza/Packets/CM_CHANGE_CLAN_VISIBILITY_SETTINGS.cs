/*
 * Carries one ClanVisibility value, read through ReadEnum and written as a byte before the base
 * data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using Calleza.Enums;

namespace Calleza.Packets
{
	public class CM_CHANGE_CLAN_VISIBILITY_SETTINGS : MSPacket 
	{
		public ClanVisibility newValue;

		public CM_CHANGE_CLAN_VISIBILITY_SETTINGS() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			newValue = (ClanVisibility)protocol.ReadEnum(buffer, typeof(ClanVisibility));
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// The cast keeps the low eight bits, so values must stay within 0 to 255; in an
			// unchecked context 256 would go out as 0.
			protocol.WriteByte(buffer, (byte)newValue);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
