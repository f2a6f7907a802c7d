/*
 * Reports an eater caught in seaweed: an int frame number, a short eater id and a short seaweed
 * id, then the base data.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_EATER_TRAPPED : TSPacket
	{
		public int FrameNumber;
		
		public short EaterId;
		
		public short SeaWeedId;

		public SM_EATER_TRAPPED ()
		{
		}

		/// <summary>
		/// The two ids are both shorts, so swapping their order in only one method would silently
		/// exchange them rather than fail.
		/// </summary>
		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			FrameNumber = protocol.ReadInt(buffer);
			EaterId = protocol.ReadShort(buffer);
			SeaWeedId = protocol.ReadShort(buffer);
			
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer,FrameNumber);
			protocol.WriteShort(buffer,EaterId);
			protocol.WriteShort(buffer,SeaWeedId);
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
