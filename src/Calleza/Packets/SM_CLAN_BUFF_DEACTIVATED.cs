/*
 * Serializes a clan buff deactivation as a single int buff id. Read and write mirror each other
 * and then hand off to the MSPacket base, so base fields come after the id.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_BUFF_DEACTIVATED : MSPacket
	{
		public int buffId;
		

		public SM_CLAN_BUFF_DEACTIVATED()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			buffId = protocol.ReadInt(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, buffId);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
