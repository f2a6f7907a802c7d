/*
 * Carries a fishbowl slot id, a remaining time in seconds and two video flags. They are serialized
 * as an sbyte, an int and two bools, ahead of the base MSPacket fields.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

using Calleza.Enums;

namespace Calleza.Packets
{
	public class CM_FORCED_OPEN_FISHBOWL_SLOT : MSPacket
	{
		public sbyte slotId;
		public int timeLeftSec;
		public bool byVideo;
		public bool byVideoSpeedUp;

		// Default constructor for reflection
		public CM_FORCED_OPEN_FISHBOWL_SLOT()
		{
		}


		override protected void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			slotId = protocol.ReadSByte(buffer);
			timeLeftSec = protocol.ReadInt(buffer);
			byVideo = protocol.ReadBool(buffer);
			byVideoSpeedUp = protocol.ReadBool(buffer);
			// The read order must mirror WritePacketData exactly, own fields first and then the
			// base fields. Otherwise every later value is read from the wrong bytes.
			base.ReadPacketData(protocol, buffer, pf);
		}

		override protected void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, slotId);
			protocol.WriteInt(buffer, timeLeftSec);
			protocol.WriteBool(buffer, byVideo);
			protocol.WriteBool(buffer, byVideoSpeedUp);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
