/*
 * Client request with no fields of its own. Both directions delegate entirely to the MSPacket
 * base, so its wire body is whatever that base reads and writes.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_CLAIM_REFERRAL_REWARD : MSPacket
	{
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
