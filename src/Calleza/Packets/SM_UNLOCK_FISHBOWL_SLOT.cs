/*
 * Reports the outcome of unlocking a slot with the same signed-byte slot id as
 * CM_UNLOCK_FISHBOWL_SLOT plus a FishBowlUnlockResult, then the MSPacket base fields.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_UNLOCK_FISHBOWL_SLOT : MSPacket 
	{
		public sbyte slotId;
		public FishBowlUnlockResult result;
		
		public SM_UNLOCK_FISHBOWL_SLOT() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.slotId = protocol.ReadSByte(buffer);
			this.result = (FishBowlUnlockResult)protocol.ReadEnum(buffer, typeof(FishBowlUnlockResult));

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, this.slotId);
			// The byte cast limits FishBowlUnlockResult to values 0 to 255 if it is to round-trip
			// through ReadEnum.
			protocol.WriteByte(buffer, (byte)this.result);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
