/*
 * Describes one food item as a short id followed by a position vector sent as a nested packet,
 * then the base packet's data.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class FoodData : TSPacket
	{
		public short FoodId;

		public Vector2 Position;


		public FoodData ()
		{
		}

		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			FoodId = protocol.ReadShort (buffer);
			// The length marks where the vector ends. After the factory builds it, the buffer
			// jumps to the saved position plus that length, so the base data is read from the
			// right offset; a length of 8 at position 4 resumes at 12.
			var spLength = protocol.ReadShort (buffer);
			var spPos = buffer.Position;
			Position = (Vector2)pf.CreatePacket (buffer, null);
			buffer.position (spPos + spLength);
			base.ReadPacketData (protocol, buffer, pf);
		}

		/// <summary>
		/// The position goes behind a short length slot, filled in once the vector body is written.
		/// </summary>
		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort (buffer, FoodId);
			protocol.WriteShort (buffer, 0);
			// The vector's packet id comes from the factory and is set on it before its body is
			// written.
			Position.SetPacketId (pf.GetPacketId (Position));
			Position.WriteNestedPacketBody(protocol, buffer, pf);
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
