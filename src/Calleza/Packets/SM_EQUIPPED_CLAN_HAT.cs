/*
 * Carries a single short hat id, read and written through the protocol before the base class data.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_EQUIPPED_CLAN_HAT)]
	public class SM_EQUIPPED_CLAN_HAT : MSPacket {
		/// <summary>
		/// Stored as a short, so ids range from -32768 to 32767.
		/// </summary>
		public short hatId;

		public SM_EQUIPPED_CLAN_HAT() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			hatId = protocol.ReadShort(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteShort(buffer, hatId);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
