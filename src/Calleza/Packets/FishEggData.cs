/*
 * Describes one fish egg: an owner eater id, an egg id, three nested vectors for start, end and
 * velocity, a float radius and an enum type. The reader and writer walk the fields in the same
 * order, with each vector behind a short length slot. The base data follows last.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;
using Calleza.Enums;

namespace Calleza.Packets
{
	public class FishEggData : TSPacket
	{
		
		public short EaterId;
		
		public short FishEggId;
		
		public Vector2 StartPosition;
		
		
		public Vector2 EndPosition;
		
		
		public Vector2 Velocity;
		
		
		public float radius;
		
		
		public FishEggType type;

	
		public FishEggData ()
		{
		}

		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			EaterId = protocol.ReadShort(buffer);
			FishEggId = protocol.ReadShort(buffer);
			// Same nested pattern as the other vectors. The saved position plus the length sets
			// where the next field begins; a length of 10 at position 100 resumes at 110.
			var __spLength = protocol.ReadShort(buffer);
			var __spPos = buffer.Position;
			StartPosition = (Vector2)pf.CreatePacket (buffer, null);
			buffer.position(__spPos + __spLength);
			var __epLength = protocol.ReadShort(buffer);
			var __epPos = buffer.Position;
			EndPosition = (Vector2)pf.CreatePacket (buffer, null);
			buffer.position(__epPos + __epLength);
			var __vLength = protocol.ReadShort(buffer);
			var __vPos = buffer.Position;
			Velocity = (Vector2)pf.CreatePacket (buffer, null);
			buffer.position(__vPos + __vLength);
			// The radius and type come only after all three vectors, so their position depends on
			// each vector's length being right.
			radius = protocol.ReadFloat(buffer);
			// The type is read through ReadEnum with its enum type but written as one byte, so
			// FishEggType values must fit in a byte.
			type = (FishEggType)protocol.ReadEnum(buffer, typeof(FishEggType));
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer,EaterId);
			protocol.WriteShort(buffer,FishEggId);
			// Before each vector a zero short fills its length slot, and the packet id from the
			// factory is set before the body is written.
			protocol.WriteShort(buffer,0);
			StartPosition.SetPacketId(pf.GetPacketId (StartPosition));
			StartPosition.WriteNestedPacketBody(protocol, buffer, pf);
			protocol.WriteShort(buffer,0);
			EndPosition.SetPacketId(pf.GetPacketId (EndPosition));
			EndPosition.WriteNestedPacketBody(protocol, buffer, pf);
			protocol.WriteShort(buffer,0);
			Velocity.SetPacketId(pf.GetPacketId (Velocity));
			Velocity.WriteNestedPacketBody(protocol, buffer, pf);
			protocol.WriteFloat(buffer,radius);
			protocol.WriteByte(buffer,(byte)type);
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
