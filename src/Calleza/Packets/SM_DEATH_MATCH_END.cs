/*
 * Reports the end of a death match. It sends a frame id, a counted list of result entries, reward
 * and trophy numbers, four experience floats, more ints and a flag, then a counted list of
 * fishbowl contents. Both lists hold nested packets, each behind a short length slot, so the
 * reader moves to the next entry by offset. All fields follow one fixed order with the MSPacket
 * base data after them, so a change to one method must be made in the other.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_DEATH_MATCH_END : MSPacket
	{
		public int frameId;
		
		public DeathMatchEndEntry[] result;
		
		public sbyte rewardedFishBlowSlot;
		
		public short coinReward;
		
		public int botTier;
		
		public int trophies;
		
		public int regularTrophies;
		
		public float evoExp;
		
		public float foodExp;
		
		public float killsExp;
		
		public float killStreaksExp;
		
		public int videoWatchedCount;
		
		public bool disposable;
		
		public int pointer;
		
		public int placeAvg;
		
		public FishbowlContent[] content;
	
		public SM_DEATH_MATCH_END ()
		{
		}

		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			frameId = protocol.ReadInt(buffer);
			// The count comes straight from the buffer. Zero leaves an empty array and skips
			// straight to the reward fields.
			result = new DeathMatchEndEntry[buffer.getShort()];
			for(int i = 0; i < result.Length; i++)
			{
				// Each entry has its own length. The read resumes at the saved position plus that
				// length, so an entry body of 20 bytes starting at 10 puts the next entry's length
				// at 30.
				var __resultLength = protocol.ReadShort(buffer);
				var __resultPos = buffer.Position;
				result[i] = (DeathMatchEndEntry)pf.CreatePacket (buffer, null);
				buffer.position(__resultPos + __resultLength);
			}
			// The block of single values starts only after the last result entry. Its order
			// through placeAvg must match the write sequence exactly, since ints and floats share
			// a width and a swap would go unnoticed.
			rewardedFishBlowSlot = protocol.ReadSByte(buffer);
			coinReward = protocol.ReadShort(buffer);
			botTier = protocol.ReadInt(buffer);
			trophies = protocol.ReadInt(buffer);
			regularTrophies = protocol.ReadInt(buffer);
			evoExp = protocol.ReadFloat(buffer);
			foodExp = protocol.ReadFloat(buffer);
			killsExp = protocol.ReadFloat(buffer);
			killStreaksExp = protocol.ReadFloat(buffer);
			videoWatchedCount = protocol.ReadInt(buffer);
			disposable = protocol.ReadBool(buffer);
			pointer = protocol.ReadInt(buffer);
			placeAvg = protocol.ReadInt(buffer);
			// The content list uses the same short count and per-entry length pattern as the
			// result list.
			content = new FishbowlContent[buffer.getShort()];
			for(int i = 0; i < content.Length; i++)
			{
				var __contentLength = protocol.ReadShort(buffer);
				var __contentPos = buffer.Position;
				content[i] = (FishbowlContent)pf.CreatePacket (buffer, null);
				buffer.position(__contentPos + __contentLength);
			}
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer,frameId);
			// Each list length is cast to short, so result and content must be non-null and hold
			// at most 32767 entries.
			protocol.WriteShort(buffer,(short)result.Length);
			for(int i = 0; i < result.Length; i++)
			{
				// Each entry gets a zero length slot, then its factory packet id, then its body.
				protocol.WriteShort(buffer,0);
				result[i].SetPacketId(pf.GetPacketId (result[i]));
				result[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			protocol.WriteSByte(buffer,rewardedFishBlowSlot);
			protocol.WriteShort(buffer,coinReward);
			protocol.WriteInt(buffer,botTier);
			protocol.WriteInt(buffer,trophies);
			protocol.WriteInt(buffer,regularTrophies);
			protocol.WriteFloat(buffer,evoExp);
			protocol.WriteFloat(buffer,foodExp);
			protocol.WriteFloat(buffer,killsExp);
			protocol.WriteFloat(buffer,killStreaksExp);
			protocol.WriteInt(buffer,videoWatchedCount);
			protocol.WriteBool(buffer,disposable);
			protocol.WriteInt(buffer,pointer);
			protocol.WriteInt(buffer,placeAvg);
			protocol.WriteShort(buffer,(short)content.Length);
			for(int i = 0; i < content.Length; i++)
			{
				protocol.WriteShort(buffer,0);
				content[i].SetPacketId(pf.GetPacketId (content[i]));
				content[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
