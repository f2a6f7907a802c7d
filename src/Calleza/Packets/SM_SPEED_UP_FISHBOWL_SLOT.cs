/*
 * Reports the outcome of speeding up a fishbowl slot as a slot id followed by a
 * FishBowlSpeedUpResult, both before the MSPacket base fields.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_SPEED_UP_FISHBOWL_SLOT : MSPacket 
	{
		public sbyte slotId;
		public FishBowlSpeedUpResult result;
		
		public SM_SPEED_UP_FISHBOWL_SLOT() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.slotId = protocol.ReadSByte(buffer);
			this.result = (FishBowlSpeedUpResult)protocol.ReadEnum(buffer, typeof(FishBowlSpeedUpResult));

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, this.slotId);
			// The result passes through a byte cast, so only values 0 to 255 come back intact
			// through ReadEnum.
			protocol.WriteByte(buffer, (byte)this.result);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
