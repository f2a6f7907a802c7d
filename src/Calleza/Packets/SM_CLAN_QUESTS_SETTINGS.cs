/*
 * Sends the unlock level for each quest slot as a short count and one signed byte per slot, then
 * the MSPacket base fields.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_QUESTS_SETTINGS : MSPacket
	{
		public sbyte[] questSlotUnlockLvl;
		

		public SM_CLAN_QUESTS_SETTINGS()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// Unlike the nested lists, these entries are plain bytes with no length prefix, so a
			// count of 3 is followed by exactly 3 bytes.
			questSlotUnlockLvl = new sbyte[(int)buffer.getShort()];
			for (int i = 0; i < questSlotUnlockLvl.Length; i++)
			{
				questSlotUnlockLvl[i] = protocol.ReadSByte(buffer);
			}
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, questSlotUnlockLvl.Length);
			for (int i = 0; i < questSlotUnlockLvl.Length; i++)
			{
				protocol.WriteSByte(buffer, questSlotUnlockLvl[i]);
			}
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
