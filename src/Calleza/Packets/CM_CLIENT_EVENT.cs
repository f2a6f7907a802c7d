/*
 * Writes an analytics event as a single type byte followed by the fields MSPacket writes. Reading
 * takes them back in the same order, so the base fields always come after the type.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	/// <summary>
	/// Client analytics event reported to the server, without a value.
	/// </summary>
	public class CM_CLIENT_EVENT : MSPacket
	{
		public AnalyticEvent type;

		public CM_CLIENT_EVENT()
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.type = (AnalyticEvent)protocol.ReadEnum(buffer, typeof(AnalyticEvent));

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			// The cast keeps one byte, the width ReadEnum reads back.
			protocol.WriteByte(buffer, (byte)this.type);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
