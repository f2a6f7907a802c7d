/*
 * Carries a list of ClanBuffPD entries as a short count, then one nested packet per entry behind a
 * short length slot, then the MSPacket base fields.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_BUFF_LIST : MSPacket
	{
		public ClanBuffPD[] buffs;
		

		public SM_CLAN_BUFF_LIST()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// A negative count makes the array allocation throw.
			buffs = new ClanBuffPD[(int)buffer.getShort()];
			for (int i = 0; i < buffs.Length; i++)
			{
				int length = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				
				buffs[i] = (ClanBuffPD)pf.CreatePacket(buffer, null);
				// Jumping to the recorded start plus the declared length realigns the reader at
				// the next entry, however many bytes CreatePacket consumed.
				buffer.position(pos + length);
			}
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, buffs.Length);
			for (int i = 0; i < buffs.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				buffs[i].SetPacketId(pf.GetPacketId(buffs[i]));
				buffs[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
