/*
 * Server message carrying the premium currency amount as a single int, which forms the entire
 * body. No base data is read or written.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_PREMIUM_CURRENCY_UPDATED : Packet
	{
		public int premiumCurrency;
		
		
		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			premiumCurrency = protocol.ReadInt(buffer);
		}



		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, premiumCurrency);
		}
    }
}
