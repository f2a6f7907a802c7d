/*
 * Carries no fields of its own: ReadPacketData and WritePacketData only defer to the base class,
 * so all of its wire content comes from the base class.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_KICKED_OUT_FROM_CLAN)]
	public class SM_KICKED_OUT_FROM_CLAN : MSPacket {

		public SM_KICKED_OUT_FROM_CLAN() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
