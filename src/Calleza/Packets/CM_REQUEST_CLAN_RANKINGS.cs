/*
 * Carries one ranking id as a signed byte, handled before the base class's data in both
 * directions.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_REQUEST_CLAN_RANKINGS : MSPacket 
	{
		public sbyte rankingId;

		public CM_REQUEST_CLAN_RANKINGS() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// sbyte limits the id to -128 through 127.
			rankingId = protocol.ReadSByte(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, rankingId);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
