/*
 * Lists clan forge items as ClanForgePD nested packets: a short count, then a short length slot
 * and a body for each item, then the MSPacket base fields.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_FORGE_INFO : MSPacket
	{
		public ClanForgePD[] items;
		

		public SM_CLAN_FORGE_INFO()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// An empty list is just a zero count, while a negative count makes the allocation
			// throw.
			items = new ClanForgePD[(int)buffer.getShort()];
			for (int i = 0; i < items.Length; i++)
			{
				int length = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				
				items[i] = (ClanForgePD)pf.CreatePacket(buffer, null);
				buffer.position(pos + length);
			}
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, items.Length);
			for (int i = 0; i < items.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				// Each nested item is given its id from the factory before its body is written.
				items[i].SetPacketId(pf.GetPacketId(items[i]));
				items[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
