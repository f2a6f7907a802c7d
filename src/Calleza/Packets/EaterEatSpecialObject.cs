/*
 * Carries an eater id and a special object id as two shorts, in that order, followed by the base
 * packet's data.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class EaterEatSpecialObject : TSPacket
	{
		public short eaterId;
		public short specialObjectId;
	
		public EaterEatSpecialObject ()
		{
		}

		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			eaterId = protocol.ReadShort(buffer);
			specialObjectId = protocol.ReadShort(buffer);
			base.ReadPacketData (protocol, buffer, pf);
		}

		/// <summary>
		/// The write order must match ReadPacketData field for field. Nothing on the wire tells the
		/// two shorts apart except their position.
		/// </summary>
		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, eaterId);
			protocol.WriteShort(buffer, specialObjectId);
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
