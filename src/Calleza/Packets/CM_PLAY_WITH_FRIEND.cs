/*
 * Extends CM_PLAY with a long friend id and a table string. Each override handles its own fields
 * before calling base, so these two are encoded before every CM_PLAY field.
 */
namespace Calleza.Packets
{
    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class CM_PLAY_WITH_FRIEND : CM_PLAY
    {
        public long friendToJoinId;

        public string tableFwUUID;

        public CM_PLAY_WITH_FRIEND()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.friendToJoinId = protocol.ReadLong(buffer);
            this.tableFwUUID    = protocol.ReadString(buffer);

            // This base call reads gameType, regionId, freshWorld, isJoystick and alwaysMove,
            // which come after the two friend fields.
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.friendToJoinId);
            protocol.WriteString(buffer, this.tableFwUUID);

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
