/*
 * Server message carrying a single int reward, serialized before the MSPacket base data and read
 * back in that order. Its layout matches SM_CLIENT_UPDATE_REWARD exactly.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLIENT_UPDATE_AVAIL : MSPacket
	{
		public int reward;
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			reward = protocol.ReadInt(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, reward);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
