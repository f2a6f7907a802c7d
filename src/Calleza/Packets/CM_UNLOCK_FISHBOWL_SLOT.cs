/*
 * Names one fishbowl slot by a signed-byte slot id. That id is the only field this class adds in
 * front of the MSPacket base body, and it must fit -128 through 127.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_UNLOCK_FISHBOWL_SLOT : MSPacket 
	{
		public sbyte slotId;
		
		public CM_UNLOCK_FISHBOWL_SLOT() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.slotId = protocol.ReadSByte(buffer);

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, this.slotId);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
