/*
 * Reports progress on one clan quest slot as a signed-byte slot id and an int progress value.
 * SM_CLAN_QUEST_INFO inherits this layout and appends it after its own fields.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_QUEST_UPDATE : MSPacket
	{
		public sbyte slotId;
		public int progress;
		

		public SM_CLAN_QUEST_UPDATE()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			slotId = protocol.ReadSByte(buffer);
			progress = protocol.ReadInt(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, slotId);
			protocol.WriteInt(buffer, progress);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
