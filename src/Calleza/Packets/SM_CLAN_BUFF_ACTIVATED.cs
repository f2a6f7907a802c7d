/*
 * Serializes a clan buff activation as a short buff id followed by a long timestamp. Read and
 * write keep the same field order and each calls the MSPacket base last, so any base fields follow
 * these two on the wire.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_BUFF_ACTIVATED : MSPacket
	{
		public short buffId;
		public long activationTimestamp;
		

		public SM_CLAN_BUFF_ACTIVATED()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			buffId = protocol.ReadShort(buffer);
			activationTimestamp = protocol.ReadLong(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, buffId);
			protocol.WriteLong(buffer, activationTimestamp);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
