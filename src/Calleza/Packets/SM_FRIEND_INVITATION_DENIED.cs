/*
 * Carries a playerId long, then an fbId string, then a displayName string, read and written in
 * that order. There is no base call, so nothing follows the second string.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class SM_FRIEND_INVITATION_DENIED : Packet
    {
        public long playerId;
        public string fbId;
        public string displayName;
        public SM_FRIEND_INVITATION_DENIED() : base() { }
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.playerId = protocol.ReadLong(buffer);
            this.fbId = protocol.ReadString(buffer);
            this.displayName = protocol.ReadString(buffer);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.playerId);
            protocol.WriteString(buffer, this.fbId);
            protocol.WriteString(buffer, this.displayName);
        }
    }
}
