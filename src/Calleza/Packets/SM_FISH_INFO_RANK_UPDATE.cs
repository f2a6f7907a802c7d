/*
 * Adds a fish's rank and movement values plus a list of EvolutionDataPacket entries on top of the
 * stats update. Its fields are handled before the stats fields on both paths. It is also the base
 * of the full fish info, whose lists come before these fields.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_FISH_INFO_RANK_UPDATE : SM_FISH_INFO_STATS_UPDATE 
	{
		public sbyte rank;
		public float speed;
		public float turningSpeed;
		public float splitDistance;
		public sbyte soundFxLvl;
		public short respawnTime;
		public EvolutionDataPacket[] evosData;
		
		public SM_FISH_INFO_RANK_UPDATE() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.rank = protocol.ReadSByte(buffer);
			// Three floats follow the rank in the order speed, turning speed, split distance;
			// reader and writer must keep that order matched.
			this.speed = protocol.ReadFloat(buffer);
			this.turningSpeed = protocol.ReadFloat(buffer);
			this.splitDistance = protocol.ReadFloat(buffer);
			this.soundFxLvl = protocol.ReadSByte(buffer);
			this.respawnTime = protocol.ReadShort(buffer);
			// Each evolution entry is a nested packet behind a length prefix, and the seek to pos
			// + len makes the stats fields that follow start exactly past the declared lengths.
			this.evosData = new EvolutionDataPacket[(int)buffer.getShort()];
			for(int i = 0; i < this.evosData.Length; i++)
			{
				int len = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				this.evosData[i] = (EvolutionDataPacket)pf.CreatePacket(buffer, null);
				buffer.position(pos + len);
			}

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, this.rank);
			protocol.WriteFloat(buffer, this.speed);
			protocol.WriteFloat(buffer, this.turningSpeed);
			protocol.WriteFloat(buffer, this.splitDistance);
			protocol.WriteSByte(buffer, this.soundFxLvl);
			protocol.WriteShort(buffer, this.respawnTime);
			protocol.WriteShort(buffer, this.evosData.Length);
			for(int i = 0; i < this.evosData.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				this.evosData[i].SetPacketId(pf.GetPacketId(this.evosData[i]));
				this.evosData[i].WriteNestedPacketBody(protocol, buffer, pf);
			}

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
