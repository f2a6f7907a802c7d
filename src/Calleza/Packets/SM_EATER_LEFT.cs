/*
 * Reports that an eater left, sending its short id and then the int frame number, with the base
 * data last.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_EATER_LEFT : TSPacket
	{
		public short EaterId;
		
		public int FrameNumber;
	
		public SM_EATER_LEFT ()
		{
		}

		/// <summary>
		/// Here the id comes before the frame number, while SM_EATER_TRAPPED leads with the frame.
		/// Each class keeps its own order, and reader and writer must agree.
		/// </summary>
		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			EaterId = protocol.ReadShort(buffer);
			FrameNumber = protocol.ReadInt(buffer);
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer,EaterId);
			protocol.WriteInt(buffer,FrameNumber);
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
