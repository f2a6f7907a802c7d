/*
 * Writes an analytics event as a one-byte type, then its value string, then the MSPacket base
 * fields. ReadPacketData must consume them in exactly this order, or every later field is misread.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	/// <summary>
	/// Client analytics event reported to the server with its value as text (empty for none).
	/// </summary>
	public class CM_CLIENT_EVENT_WITH_VALUE : MSPacket
	{
		public AnalyticEvent type;
		public string value;

		public CM_CLIENT_EVENT_WITH_VALUE()
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.type = (AnalyticEvent)protocol.ReadEnum(buffer, typeof(AnalyticEvent));
			this.value = protocol.ReadString(buffer);

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			// The type byte goes before the string, matching the read order in ReadPacketData.
			protocol.WriteByte(buffer, (byte)this.type);
			protocol.WriteString(buffer, this.value);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
