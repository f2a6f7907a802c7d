/*
 * Reports the selected fish by a single signed-byte id, from -128 to 127, matching the one field
 * of CM_SELECT_FISH, followed by the MSPacket base fields.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_SELECTED_FISH : MSPacket 
	{
		public sbyte fishId;
		
		public SM_SELECTED_FISH() 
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
