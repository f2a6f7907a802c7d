/*
 * Serializes one clan buff's state as a fixed sequence of fields followed by the base packet's
 * data: its id, status, required level, gold donation progress, activation time and duration.
 * ReadPacketData and WritePacketData must list the fields in the same order and with the same
 * widths.
 */
using System;

namespace Calleza.Packets
{
	public class ClanBuffPD : MSPacket
	{
		public short buffId;
		public Calleza.Enums.ClanBuffStatus status;
		public sbyte requiredClanLevel;
		public short donationStep;
		public int donatedGold;
		public int requiredGold;
		public long activatedTimestamp;
		public int durationMinutes;

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			buffId = protocol.ReadShort(buffer);
			// Status is read through ReadEnum but written back as a single-byte cast, so only
			// values that fit in one byte come back unchanged.
			status = (Calleza.Enums.ClanBuffStatus)protocol.ReadEnum(buffer, typeof(Calleza.Enums.ClanBuffStatus));
			// requiredClanLevel is a signed byte, so levels above 127 cannot be carried.
			requiredClanLevel = protocol.ReadSByte(buffer);
			donationStep = protocol.ReadShort(buffer);
			donatedGold = protocol.ReadInt(buffer);
			requiredGold = protocol.ReadInt(buffer);
			activatedTimestamp = protocol.ReadLong(buffer);
			durationMinutes = protocol.ReadInt(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteShort(buffer, buffId);
			protocol.WriteByte(buffer, (byte)status);
			protocol.WriteSByte(buffer, requiredClanLevel);
			protocol.WriteShort(buffer, donationStep);
			protocol.WriteInt(buffer, donatedGold);
			protocol.WriteInt(buffer, requiredGold);
			protocol.WriteLong(buffer, activatedTimestamp);
			protocol.WriteInt(buffer, durationMinutes);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
