/*
 * Carries one hat id as a short, handled before the base class's data in both directions.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_EQUIP_CLAN_HAT : MSPacket 
	{
		public short hatId;

		public CM_EQUIP_CLAN_HAT() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			hatId = protocol.ReadShort(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// Must mirror the single short read in ReadPacketData.
			protocol.WriteShort(buffer, hatId);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
