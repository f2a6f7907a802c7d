/*
 * Carries a single signed-byte fish id, written and read ahead of whatever the MSPacket base adds.
 * Because the id is an sbyte, it is limited to -128 through 127.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_SELECT_FISH : MSPacket 
	{
		public sbyte fishId;
		
		public CM_SELECT_FISH() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.fishId = protocol.ReadSByte(buffer);

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, this.fishId);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
