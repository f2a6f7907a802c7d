/*
 * A server message that bundles, for one frame, an array of nested SM_ABNORMAL_STATE_UPDATE
 * packets. The layout is the frame id, a short count, then each element behind its own short
 * length prefix, then TSPacket's fields.
 */
namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_ABNORMAL_STATE_UPDATES : TSPacket
    {
        public int frameId;

        public SM_ABNORMAL_STATE_UPDATE[] updates;  // state updates of all abnormal states of one fish, in current frame

        public SM_ABNORMAL_STATE_UPDATES()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.frameId = protocol.ReadInt(buffer);
            // A count of 0 gives an empty array and the loop is skipped. A negative count makes
            // the array allocation throw OverflowException.
            this.updates = new SM_ABNORMAL_STATE_UPDATE[buffer.getShort()];

            for (int i = 0; i < this.updates.Length; i++)
            {
                var len = protocol.ReadShort(buffer);
                var rem = buffer.Position;

                this.updates[i] = (SM_ABNORMAL_STATE_UPDATE)pf.CreatePacket(buffer, null);
                // Jumping to rem plus len puts the cursor at the end of this element, however much
                // CreatePacket consumed, so the next length prefix is read from the right offset.
                buffer.position(rem + len);
            }

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.frameId);

            protocol.WriteShort(buffer, this.updates.Length);
            for (int i = 0; i < this.updates.Length; i++)
            {
                protocol.WriteShort(buffer, 0);

                this.updates[i].SetPacketId(pf.GetPacketId(this.updates[i]));
                this.updates[i].WriteNestedPacketBody(protocol, buffer, pf);
            }

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
