/*
 * Announces that a clan buff is unlocked and carries only its short id. Read and write are mirror
 * images and defer to the MSPacket base after the id.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_BUFF_UPDATE_UNLOCK : MSPacket
	{
		public short buffId;
		

		public SM_CLAN_BUFF_UPDATE_UNLOCK()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			buffId = protocol.ReadShort(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, buffId);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
