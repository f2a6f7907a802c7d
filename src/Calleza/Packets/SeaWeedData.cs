/*
 * Describes one seaweed: a short id, a position vector as a nested packet behind a short length
 * slot, and a float radius, then the base data.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SeaWeedData : TSPacket
	{
		
		public short SeaWeedId;
		
		public Vector2 Position;
		
		public float radius;
		
		public SeaWeedData ()
		{
		}

		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			SeaWeedId = protocol.ReadShort(buffer);
			// The radius is read only after jumping to the saved position plus the length. With a
			// length of 8 at position 4, the radius starts at 12.
			var spLength = protocol.ReadShort(buffer);
			var spPos = buffer.Position;
			Position = (Vector2)pf.CreatePacket (buffer, null);
			buffer.position(spPos + spLength);
			radius = protocol.ReadFloat(buffer);
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer,SeaWeedId);
			// A zero short fills the length slot and the vector gets its factory packet id before
			// its body. The radius follows the body.
			protocol.WriteShort(buffer,0);
			Position.SetPacketId(pf.GetPacketId (Position));
			Position.WriteNestedPacketBody(protocol, buffer, pf);
			protocol.WriteFloat(buffer,radius);
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
