/*
 * A client request to start a game. It sends the game type, region, fresh-world flag, joystick
 * flag and always-move flag, then the MSPacket base fields. CM_PLAY_WITH_FRIEND derives from this
 * class and puts its own fields before all of these.
 */
namespace Calleza.Packets
{
    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    /// <summary>
    /// 开始游戏
    /// </summary>
    public class CM_PLAY : MSPacket
    {
        /// <summary>
        /// 游戏类型
        /// </summary>
        public GameType gameType;
        /// <summary>
        /// A signed byte, so region ids range from -128 to 127.
        /// </summary>
        public sbyte    regionId;           // region Id
        public bool     freshWorld;

        public bool     isJoystick;

        public bool alwaysMove;

        public CM_PLAY()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.gameType = (GameType)protocol.ReadEnum(buffer, typeof(GameType));
            this.regionId = protocol.ReadSByte(buffer);
            this.freshWorld = protocol.ReadBool(buffer);

            this.isJoystick = protocol.ReadBool(buffer);

            this.alwaysMove = protocol.ReadBool(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // gameType is cast to a byte, so only enum values from 0 to 255 survive. Each write
            // here must line up with the matching read in ReadPacketData.
            protocol.WriteByte(buffer, (byte)this.gameType);
            protocol.WriteSByte(buffer, this.regionId);
            protocol.WriteBool(buffer, this.freshWorld);
            protocol.WriteBool(buffer, this.isJoystick);

            protocol.WriteBool(buffer, this.alwaysMove);

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
