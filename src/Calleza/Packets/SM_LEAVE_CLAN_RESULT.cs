/*
 * Carries one leave-clan result enum, read with the protocol's enum reader and written as a single
 * byte, followed in both directions by the base class data.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_LEAVE_CLAN_RESULT)]
	public class SM_LEAVE_CLAN_RESULT : MSPacket {
		/// <summary>
		/// Left at the enum's default value until ReadPacketData assigns it.
		/// </summary>
		public Calleza.Enums.LeaveClanResult result;

		public SM_LEAVE_CLAN_RESULT() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			result = (Calleza.Enums.LeaveClanResult)protocol.ReadEnum(buffer, typeof(Calleza.Enums.LeaveClanResult));
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteByte(buffer, (byte)result);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
