/*
 * Reports one fishbowl slot: its id, its FishBowlSlotState, the FishBowlTemplate it holds, the
 * seconds left until the state changes and two video flags. The template sits in the middle as a
 * length-prefixed nested packet. The fixed fields after it are read from the position the prefix
 * points to, not from where the factory stopped.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_FISHBOWL_SLOT : MSPacket 
	{
		public sbyte slotId;
		public FishBowlSlotState state;
		public FishBowlTemplate item;
		public int stateChangeTimeLeftSec;
		public bool mayOpenByVideo;
		public bool maySpeedUpByVideo;
		
		public SM_FISHBOWL_SLOT() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.slotId = protocol.ReadSByte(buffer);
			this.state = (FishBowlSlotState)protocol.ReadEnum(buffer, typeof(FishBowlSlotState));
			int itemLen = protocol.ReadShort(buffer);
			int itemPos = buffer.Position;
			this.item = (FishBowlTemplate)pf.CreatePacket(buffer, null);
			buffer.position(itemPos + itemLen);
			// Read after the seek, so the time and both flags start right past the template's
			// declared length.
			this.stateChangeTimeLeftSec = protocol.ReadInt(buffer);
			this.mayOpenByVideo = protocol.ReadBool(buffer);
			this.maySpeedUpByVideo = protocol.ReadBool(buffer);

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, this.slotId);
			protocol.WriteByte(buffer, (byte)this.state);
			protocol.WriteShort(buffer, 0);
			// item must be non-null, since its methods are called directly and the wire has no
			// form for an absent template.
			this.item.SetPacketId(pf.GetPacketId(this.item));
			this.item.WriteNestedPacketBody(protocol, buffer, pf);
			protocol.WriteInt(buffer, this.stateChangeTimeLeftSec);
			protocol.WriteBool(buffer, this.mayOpenByVideo);
			protocol.WriteBool(buffer, this.maySpeedUpByVideo);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
