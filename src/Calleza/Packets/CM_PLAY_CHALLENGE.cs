/*
 * A client request to start a challenge game from a template. It sends a short template id, then
 * the joystick and always-move flags, then MSPacket's fields, and reads them back in the same
 * order.
 */
namespace Calleza.Packets
{
    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    /// <summary>
    /// 开始挑战游戏
    /// </summary>
    public class CM_PLAY_CHALLENGE : MSPacket
    {
        /// <summary>
        /// A 16-bit field, so template ids are limited to the range -32768 to 32767.
        /// </summary>
        public short templateId;

        public bool isJoystick;

        public bool alwaysMove;

        public CM_PLAY_CHALLENGE()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.templateId = protocol.ReadShort(buffer);
            this.isJoystick = protocol.ReadBool(buffer);
            
            // alwaysMove follows isJoystick on the wire. Both are bools, so swapping the two reads
            // would not fail but would quietly exchange the flags.
            this.alwaysMove = protocol.ReadBool(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, this.templateId);
            protocol.WriteBool(buffer, this.isJoystick);

            protocol.WriteBool(buffer, this.alwaysMove);

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
