/*
 * Extends the food update with three vectors: start, end and velocity. Each vector is sent as a
 * nested packet behind a short length slot. Because the override handles its vectors before
 * calling the base, the wire order is the three vectors, then the eater id and food count.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class EaterMovementUpdateData : EaterFoodUpdateData
	{
		
		public Vector2 StartPosition;
		
		
		public Vector2 EndPosition;
		
		
		public Vector2 Velocity;
		
		
		public EaterMovementUpdateData ()
		{
		}

		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// For each vector, the code reads the length and notes where the body starts. The
			// factory then builds the nested packet, and the buffer jumps to the start plus the
			// length, so the next field is found even if the factory reads less. A length of 12 at
			// position 40 resumes at 52.
			var spLength = protocol.ReadShort(buffer);
			var spPos = buffer.Position;
			StartPosition = (Vector2)pf.CreatePacket (buffer, null);
			buffer.position(spPos + spLength);
			var epLength = protocol.ReadShort(buffer);
			var epPos = buffer.Position;
			EndPosition = (Vector2)pf.CreatePacket (buffer, null);
			buffer.position(epPos + epLength);
			var vLength = protocol.ReadShort(buffer);
			var vPos = buffer.Position;
			Velocity = (Vector2)pf.CreatePacket (buffer, null);
			buffer.position(vPos + vLength);
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// Each vector gets a zero short in its length slot, then its packet id from the
			// factory, then its body.
			protocol.WriteShort(buffer,0);
			StartPosition.SetPacketId(pf.GetPacketId (StartPosition));
			StartPosition.WriteNestedPacketBody(protocol, buffer, pf);
			protocol.WriteShort(buffer,0);
			EndPosition.SetPacketId(pf.GetPacketId (EndPosition));
			EndPosition.WriteNestedPacketBody(protocol, buffer, pf);
			protocol.WriteShort(buffer,0);
			Velocity.SetPacketId(pf.GetPacketId (Velocity));
			Velocity.WriteNestedPacketBody(protocol, buffer, pf);
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
