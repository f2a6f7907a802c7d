/*
 * Carries two int rewards, chipsReward and then premiumReward, in that order on both read and
 * write. It derives directly from Packet with no base call, so the two ints form the whole body.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class SM_FB_INVITE_RESPONSE : Packet
    {
        public int chipsReward;
        public int premiumReward;
        public SM_FB_INVITE_RESPONSE() : base() { }
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.chipsReward = protocol.ReadInt(buffer);
            this.premiumReward = protocol.ReadInt(buffer);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.chipsReward);
            protocol.WriteInt(buffer, this.premiumReward);
        }
    }
}
