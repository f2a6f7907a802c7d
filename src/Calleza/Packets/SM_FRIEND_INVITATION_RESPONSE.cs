/*
 * Carries a single bool, success. Read and write touch only that flag, and with no base call the
 * flag is the packet's whole body.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class SM_FRIEND_INVITATION_RESPONSE : Packet
    {
        public bool success;
        public SM_FRIEND_INVITATION_RESPONSE() : base() { }
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.success = protocol.ReadBool(buffer);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteBool(buffer, this.success);
        }
    }
}
