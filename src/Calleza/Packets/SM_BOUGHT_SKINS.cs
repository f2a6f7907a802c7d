/*
 * A server list of bought skins. It holds a short count, then that many nested SM_BOUGHT_SKIN
 * packets, each preceded by a short length, then MSPacket's fields.
 */
namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_BOUGHT_SKINS : MSPacket
    {
        public SM_BOUGHT_SKIN[] skins;


        public SM_BOUGHT_SKINS()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // A count of zero gives an empty array and no loop iterations. A negative count throws
            // OverflowException when the array is allocated.
            this.skins = new SM_BOUGHT_SKIN[buffer.getShort()];

            for (int i = 0; i < this.skins.Length; i++)
            {
                var len = protocol.ReadShort(buffer);
                var rem = buffer.Position;

                this.skins[i] = (SM_BOUGHT_SKIN)pf.CreatePacket(buffer, null);
                // Moving to rem plus len skips to the end of this element, regardless of how many
                // bytes CreatePacket read.
                buffer.position(rem + len);
            }

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, this.skins.Length);
            for (int i = 0; i < this.skins.Length; i++)
            {
                protocol.WriteShort(buffer, 0);

                this.skins[i].SetPacketId(pf.GetPacketId(this.skins[i]));
                this.skins[i].WriteNestedPacketBody(protocol, buffer, pf);
            }

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
