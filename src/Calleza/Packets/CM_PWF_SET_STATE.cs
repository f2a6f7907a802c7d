/*
 * Sends a PWF_STATE value together with a host id. Reading and writing handle them in the same
 * order, before the MSPacket base fields.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_PWF_SET_STATE : MSPacket 
	{
		public PWF_STATE state;
		public long hostId;
		
		public CM_PWF_SET_STATE() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.state = (PWF_STATE)protocol.ReadEnum(buffer, typeof(PWF_STATE));
			this.hostId = protocol.ReadLong(buffer);

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			// The state goes out through a byte cast, so only enum values 0 to 255 come back
			// intact when ReadEnum turns the byte back into PWF_STATE.
			protocol.WriteByte(buffer, (byte)this.state);
			protocol.WriteLong(buffer, this.hostId);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
