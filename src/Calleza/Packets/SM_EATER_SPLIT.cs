/*
 * Reports a split: a frame number, then two counted lists of EaterData, updated eaters first and
 * new eaters second. Each entry is a nested packet behind its own length slot. The reader jumps
 * past each entry by offset, so the second count is read at the right place, and the base data
 * comes after both lists.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_EATER_SPLIT : TSPacket
	{
		
		public int FrameNumber;
		
		public EaterData[] updatedEaters;
		
		public EaterData[] newEaters;
	
		public SM_EATER_SPLIT ()
		{
		}

		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			FrameNumber = protocol.ReadInt(buffer);
			// A count of zero leaves an empty array and moves straight on to the new eaters'
			// count.
			updatedEaters = new EaterData[buffer.getShort()];
			for(int i = 0; i < updatedEaters.Length; i++)
			{
				// The position after each entry is the saved body start plus its length. If the
				// first body starts at 8 with length 30, the next length short is read at 38.
				var __updatedEatersLength = protocol.ReadShort(buffer);
				var __updatedEatersPos = buffer.Position;
				updatedEaters[i] = (EaterData)pf.CreatePacket (buffer, null);
				buffer.position(__updatedEatersPos + __updatedEatersLength);
			}
			newEaters = new EaterData[buffer.getShort()];
			for(int i = 0; i < newEaters.Length; i++)
			{
				var __newEatersLength = protocol.ReadShort(buffer);
				var __newEatersPos = buffer.Position;
				newEaters[i] = (EaterData)pf.CreatePacket (buffer, null);
				buffer.position(__newEatersPos + __newEatersLength);
			}
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer,FrameNumber);
			// Both arrays must be non-null, and their lengths are cast to short, so each must stay
			// at or below 32767 entries.
			protocol.WriteShort(buffer,(short)updatedEaters.Length);
			for(int i = 0; i < updatedEaters.Length; i++)
			{
				protocol.WriteShort(buffer,0);
				updatedEaters[i].SetPacketId(pf.GetPacketId (updatedEaters[i]));
				updatedEaters[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			protocol.WriteShort(buffer,(short)newEaters.Length);
			for(int i = 0; i < newEaters.Length; i++)
			{
				protocol.WriteShort(buffer,0);
				newEaters[i].SetPacketId(pf.GetPacketId (newEaters[i]));
				newEaters[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
