/*
 * Carries whether the double coin day state is on, as one bool placed before the MSPacket base
 * data and read back in the same order.
 */
namespace Calleza.Packets {
    public class SM_DOUBLE_COIN_DAY_STATE : MSPacket {
        public bool on;

        public SM_DOUBLE_COIN_DAY_STATE() { }

        /// <summary>
        /// The bool must be read before calling the base, mirroring WritePacketData.
        /// </summary>
        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf) {
            on = protocol.ReadBool(buffer);
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf) {
            protocol.WriteBool(buffer, on);
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
