/*
 * Holds an eater id and a food count as two shorts. It is also the base of
 * EaterMovementUpdateData, so on that packet these two shorts come after the subclass's vectors.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class EaterFoodUpdateData : TSPacket
	{
		
		public short EaterId;
		
		public short FoodCount;
		
		public EaterFoodUpdateData ()
		{
		}

		/// <summary>
		/// When a subclass is read, this runs after the subclass's own fields. Each override reads
		/// its fields first and then calls up.
		/// </summary>
		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			EaterId = protocol.ReadShort(buffer);
			FoodCount = protocol.ReadShort(buffer);
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer,EaterId);
			protocol.WriteShort(buffer,FoodCount);
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
