/*
 * Holds one clan event log entry: an event id, its type, a second id and a name, and a timestamp.
 * These are serialized field by field before the base packet data.
 */
using System;

namespace Calleza.Packets
{
	public class ClanEventLogEntryPD : MSPacket
	{
		public int eventId;
		public Calleza.Enums.ClanEventType eventType;
		public int id;
		public string name;
		public long timestamp;

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			eventId = protocol.ReadInt(buffer);
			// The type is read through ReadEnum but written as a one-byte cast, so the two sides
			// agree only while the enum value fits in a byte.
			eventType = (Calleza.Enums.ClanEventType)protocol.ReadEnum(buffer, typeof(Calleza.Enums.ClanEventType));
			id = protocol.ReadInt(buffer);
			name = protocol.ReadString(buffer);
			timestamp = protocol.ReadLong(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteInt(buffer, eventId);
			protocol.WriteByte(buffer, (byte)eventType);
			protocol.WriteInt(buffer, id);
			protocol.WriteString(buffer, name);
			protocol.WriteLong(buffer, timestamp);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
