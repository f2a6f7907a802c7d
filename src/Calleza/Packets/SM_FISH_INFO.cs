/*
 * Carries the full description of one fish and is the deepest class in a chain over the rank,
 * stats and basic update packets. Each level reads and writes its own fields first and then calls
 * its base. So the wire order is this class's four lists, then the rank fields, then the stats,
 * then the basic fish fields, then MSPacket's. Plain lists are a count and bare values; packet
 * lists put a length prefix before each nested packet.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_FISH_INFO : SM_FISH_INFO_RANK_UPDATE 
	{
		public sbyte[] maxRankByRarity;
		public FishRankTemplatePacket[] rankInfos;
		public int[] lvlExpTable;
		public SM_SKILL_INFO[] evoSkills;
		
		public SM_FISH_INFO() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			// Signed-byte entries with no prefix of their own, unlike rankInfos and evoSkills
			// below.
			this.maxRankByRarity = new sbyte[(int)buffer.getShort()];
			for(int i = 0; i < this.maxRankByRarity.Length; i++)
			{
				this.maxRankByRarity[i] = protocol.ReadSByte(buffer);
			}
			this.rankInfos = new FishRankTemplatePacket[(int)buffer.getShort()];
			for(int i = 0; i < this.rankInfos.Length; i++)
			{
				int len = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				// Seeking to pos + len afterwards keeps the following lvlExpTable count aligned,
				// even when a rank template's own nested bonuses take varying space.
				this.rankInfos[i] = (FishRankTemplatePacket)pf.CreatePacket(buffer, null);
				buffer.position(pos + len);
			}
			this.lvlExpTable = new int[(int)buffer.getShort()];
			for(int i = 0; i < this.lvlExpTable.Length; i++)
			{
				this.lvlExpTable[i] = protocol.ReadInt(buffer);
			}
			this.evoSkills = new SM_SKILL_INFO[(int)buffer.getShort()];
			for(int i = 0; i < this.evoSkills.Length; i++)
			{
				int len = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				this.evoSkills[i] = (SM_SKILL_INFO)pf.CreatePacket(buffer, null);
				buffer.position(pos + len);
			}

			// Runs only after all four lists, which places the inherited rank, stats and basic
			// fields behind them.
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, this.maxRankByRarity.Length);
			for(int i = 0; i < this.maxRankByRarity.Length; i++)
			{
				protocol.WriteSByte(buffer, this.maxRankByRarity[i]);
			}
			protocol.WriteShort(buffer, this.rankInfos.Length);
			for(int i = 0; i < this.rankInfos.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				this.rankInfos[i].SetPacketId(pf.GetPacketId(this.rankInfos[i]));
				this.rankInfos[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			protocol.WriteShort(buffer, this.lvlExpTable.Length);
			for(int i = 0; i < this.lvlExpTable.Length; i++)
			{
				protocol.WriteInt(buffer, this.lvlExpTable[i]);
			}
			protocol.WriteShort(buffer, this.evoSkills.Length);
			for(int i = 0; i < this.evoSkills.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				this.evoSkills[i].SetPacketId(pf.GetPacketId(this.evoSkills[i]));
				this.evoSkills[i].WriteNestedPacketBody(protocol, buffer, pf);
			}

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
