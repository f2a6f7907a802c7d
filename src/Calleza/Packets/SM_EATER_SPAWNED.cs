/*
 * Wraps one EaterData as a nested packet behind a short length slot. It is followed by an int
 * frame number and then the base data.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_EATER_SPAWNED : TSPacket
	{
		
		public EaterData EaterData;
		
		public int FrameNumber;
	
		public SM_EATER_SPAWNED ()
		{
		}

		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// The frame number is found only by jumping to the saved position plus the length. So
			// the length must match the nested body's size for the frame to be read correctly.
			var tEaterDataLength = protocol.ReadShort(buffer);
			var tEaterDataPos = buffer.Position;
			this.EaterData = (EaterData)pf.CreatePacket (buffer, null);
			buffer.position(tEaterDataPos + tEaterDataLength);
			FrameNumber = protocol.ReadInt(buffer);
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// EaterData must be set before writing. Its packet id is taken from the factory and
			// set on it before its body.
			protocol.WriteShort(buffer,(short)0);
			this.EaterData.SetPacketId(pf.GetPacketId (this.EaterData));
			this.EaterData.WriteNestedPacketBody(protocol, buffer, pf);
			protocol.WriteInt(buffer,FrameNumber);
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
