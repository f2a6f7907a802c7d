/*
 * Sends one eater id and a list of eaten ids behind a short count. The reader gets them back in
 * the same order, with the base data last.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class EaterEats : TSPacket
	{
		public short eaterId;
		public short[] eaten;
	
		public EaterEats ()
		{
		}

		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			eaterId = protocol.ReadShort(buffer);
			// The count sizes the array, and each pass reads one more short. For example, a count
			// of 3 reads three ids before the rest goes to the base class.
			eaten = new short[buffer.getShort()];
			for(int i = 0; i < eaten.Length; i++)
			{
				eaten[i] = protocol.ReadShort(buffer);
			}
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, eaterId);
			// The length is cast to short, so eaten must be non-null and hold at most 32767
			// entries.
			protocol.WriteShort(buffer,(short)eaten.Length);
			for(int i = 0; i < eaten.Length; i++)
			{
				protocol.WriteShort(buffer, eaten[i]);
			}
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
