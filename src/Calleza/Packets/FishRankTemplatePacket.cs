/*
 * Holds one rank step for a fish: a points cost, a max level, a progressed-evo value and a list of
 * FishRankBonus entries. Each bonus travels as its own packet behind a short length prefix. That
 * lets the reader skip to the end of each bonus by its declared length instead of relying on how
 * much the factory consumed.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class FishRankTemplatePacket : MSPacket 
	{
		public int pointsCost;
		public sbyte maxLevel;
		public sbyte progressedEvo;
		public FishRankBonus[] bonuses;
		
		public FishRankTemplatePacket() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.pointsCost = protocol.ReadInt(buffer);
			this.maxLevel = protocol.ReadSByte(buffer);
			this.progressedEvo = protocol.ReadSByte(buffer);
			this.bonuses = new FishRankBonus[(int)buffer.getShort()];
			for(int i = 0; i < this.bonuses.Length; i++)
			{
				// Example: if the prefix is 12 and the position after reading it is 40, the reader
				// resumes at 52, whatever CreatePacket consumed.
				int len = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				this.bonuses[i] = (FishRankBonus)pf.CreatePacket(buffer, null);
				buffer.position(pos + len);
			}

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, this.pointsCost);
			protocol.WriteSByte(buffer, this.maxLevel);
			protocol.WriteSByte(buffer, this.progressedEvo);
			protocol.WriteShort(buffer, this.bonuses.Length);
			for(int i = 0; i < this.bonuses.Length; i++)
			{
				// A length slot, filled in once the nested body is written.
				protocol.WriteShort(buffer, 0);
				this.bonuses[i].SetPacketId(pf.GetPacketId(this.bonuses[i]));
				this.bonuses[i].WriteNestedPacketBody(protocol, buffer, pf);
			}

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
