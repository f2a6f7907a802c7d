/*
 * Serializes one eater id followed by a list of food ids, with a short count ahead of the list.
 * The base packet's data comes after the list.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class EaterEatFoods : TSPacket
	{
		public short eaterId;
		public short[] foodIds;
	
		public EaterEatFoods ()
		{
		}

		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			eaterId = protocol.ReadShort(buffer);
			// The count comes straight from the buffer and sets the array size. A count of zero
			// gives an empty array, skips the loop and moves on to the base data.
			foodIds = new short[buffer.getShort()];
			for(int i = 0; i < foodIds.Length; i++)
			{
				foodIds[i] = protocol.ReadShort(buffer);
			}
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, eaterId);
			// The length is cast to short, so the list must be non-null and hold at most 32767 ids
			// for the reader to get the same count back.
			protocol.WriteShort(buffer,(short)foodIds.Length);
			for(int i = 0; i < foodIds.Length; i++)
			{
				protocol.WriteShort(buffer, foodIds[i]);
			}
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
