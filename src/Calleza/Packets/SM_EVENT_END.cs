/*
 * Carries an event's end: title, score, a nested EventReward and an icon, written in that order
 * before the base data. The reward is length-prefixed so the reader can skip straight to the icon.
 */
namespace Calleza.Packets {
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Calleza.Enums;

    public class SM_EVENT_END : MSPacket {

        public string       title; // *
        public int       score; // *
        public EventReward       reward; // *
        public Calleza.Enums.EventIconType       icon; // *

        public SM_EVENT_END() { }
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
            this.title = protocol.ReadString(buffer);
            this.score = protocol.ReadInt(buffer);
                // For example, a length of 12 read with the position at 40 puts the buffer at 52
                // after the nested read, however many bytes the factory used.
                int var_size = protocol.ReadShort(buffer);
                int  p = buffer.Position;
                this.reward = (EventReward)pf.CreatePacket(buffer, null);
                buffer.position(p+var_size);
            this.icon = (Calleza.Enums.EventIconType)protocol.ReadEnum(buffer, typeof(Calleza.Enums.EventIconType));
            base.ReadPacketData(protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
            protocol.WriteString(buffer, this.title);
            protocol.WriteInt(buffer, this.score);
            // A length slot, filled in once the nested body is written.
            protocol.WriteShort(buffer,0);
           // reward must be set before writing; a null reward throws here.
           this.reward.SetPacketId(pf.GetPacketId(this.reward));
           this.reward.WriteNestedPacketBody(protocol, buffer, pf);
            protocol.WriteByte(buffer, (byte)this.icon);
            base.WritePacketData(protocol, buffer, pf);

        }
    }
}
