/*
 * Carries a single gold amount as an int, handled before the base class's data when reading and
 * writing.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_DONATE_GOLD_FOR_CLAN_LEVEL : MSPacket 
	{
		public int goldDonation;

		public CM_DONATE_GOLD_FOR_CLAN_LEVEL() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// Kept as received; no range rule for the donation is applied here.
			goldDonation = protocol.ReadInt(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, goldDonation);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
