/*
 * Carries a buff id as a short and a gold amount as an int, read and written in that order before
 * the base class's data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_DONATE_GOLD_FOR_BUFF_ACTIVATION : MSPacket 
	{
		public short buffId;
		public int goldDonation;

		public CM_DONATE_GOLD_FOR_BUFF_ACTIVATION() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			buffId = protocol.ReadShort(buffer);
			// No sign or range check is made here, so a negative donation is stored unchanged.
			goldDonation = protocol.ReadInt(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, buffId);
			protocol.WriteInt(buffer, goldDonation);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
