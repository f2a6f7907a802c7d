/*
 * Carries an eater id and a fish egg id as two shorts. Both are read and written in the same
 * order, with the base packet's data after them.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class EaterEatFishEgg : TSPacket
	{
		public short eaterId;
		public short fishEggId;
	
		public EaterEatFishEgg ()
		{
		}

		/// <summary>
		/// The fields are read before the base class data, as WritePacketData writes them. Neither
		/// short carries a tag, so both methods must change together.
		/// </summary>
		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			eaterId = protocol.ReadShort(buffer);
			fishEggId = protocol.ReadShort(buffer);
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, eaterId);
			protocol.WriteShort(buffer, fishEggId);
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
