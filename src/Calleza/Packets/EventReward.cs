/*
 * Carries an event reward's food and experience gains as two ints. They go out before the data of
 * the EventRewardInfo base, and the reward is nested inside SM_EVENT_END.
 */
namespace Calleza.Packets {
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class EventReward : EventRewardInfo {

        public int       foodGain; // *
        public int       expGain; // *

        public EventReward() { }
        /// <summary>
        /// The base is called last, so foodGain and expGain sit ahead of its data; WritePacketData
        /// keeps the same order.
        /// </summary>
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
            this.foodGain = protocol.ReadInt(buffer);
            this.expGain = protocol.ReadInt(buffer);
            base.ReadPacketData(protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
            protocol.WriteInt(buffer, this.foodGain);
            protocol.WriteInt(buffer, this.expGain);
            base.WritePacketData(protocol, buffer, pf);

        }
    }
}
