/*
 * Describes one clan quest in full. It extends SM_CLAN_QUEST_UPDATE, so its own fields come first
 * and the inherited slot id and progress follow. The reward travels as a nested FishBowlTemplate
 * packet behind a short length slot.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_QUEST_INFO : SM_CLAN_QUEST_UPDATE
	{
		public int questId;
		public sbyte questLvl;
		public string name;
		public Calleza.Enums.ClanQuestType type;
		public int maxProgress;
		public FishBowlTemplate reward;
		

		public SM_CLAN_QUEST_INFO()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			questId = protocol.ReadInt(buffer);
			questLvl = protocol.ReadSByte(buffer);
			name = protocol.ReadString(buffer);
			// The quest type is read with ReadEnum and written as one byte, so both ends rely on
			// the same enum values.
			type = (Calleza.Enums.ClanQuestType)protocol.ReadEnum(buffer, typeof(Calleza.Enums.ClanQuestType));
			maxProgress = protocol.ReadInt(buffer);
			
			int length = protocol.ReadShort(buffer);
			int pos = buffer.Position;
			reward = (FishBowlTemplate)pf.CreatePacket(buffer, null);
			buffer.position(pos + length);
			
			
			// Calling the base last puts slotId and progress after the reward, and the MSPacket
			// fields after those.
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, questId);
			protocol.WriteSByte(buffer, questLvl);
			protocol.WriteString(buffer, name);
			protocol.WriteByte(buffer, (byte)type);
			protocol.WriteInt(buffer, maxProgress);
			
			protocol.WriteShort(buffer, 0);
			reward.SetPacketId(pf.GetPacketId(reward));
			reward.WriteNestedPacketBody(protocol, buffer, pf);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
