/*
 * A client request to start a tournament game. It carries three bools (joystick, always-move and
 * pay-with-ticket) before the MSPacket base fields.
 */
namespace Calleza.Packets
{
    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    /// <summary>
    /// 开始锦标赛游戏
    /// </summary>
    public class CM_PLAY_TOURNAMENT : MSPacket
    {
        public bool isJoystick;
        public bool alwaysMove;

        public bool payWithTicket;

        public CM_PLAY_TOURNAMENT()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.isJoystick = protocol.ReadBool(buffer);
            
            this.alwaysMove = protocol.ReadBool(buffer);

            // payWithTicket is the last of this class's own fields, matching its place in
            // WritePacketData. All three fields have the same width, so reordering them would
            // misassign the flags without any error.
            this.payWithTicket = protocol.ReadBool(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteBool(buffer, this.isJoystick);

            protocol.WriteBool(buffer, this.alwaysMove);

            protocol.WriteBool(buffer, this.payWithTicket);


            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
