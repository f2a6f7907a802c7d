/*
 * The base skill-cast message, holding the start frame, end frame, caster id and skill type. These
 * are encoded after any subclass fields, because each subclass writes its own data before calling
 * this class. effectTimeInSec turns the frame span into seconds using the world frame duration.
 */
namespace Calleza.Packets
{
    using EatMe.Scripts.GameData;

    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_SKILL_CAST : TSPacket
    {
        public int frameId;

        public int endFrameId;   // the last frame skill will work

        public short casterId;  // skill caster Id

        public SkillType type;

        public SM_SKILL_CAST()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {

            this.frameId        = protocol.ReadInt(buffer);
            this.endFrameId     = protocol.ReadInt(buffer);
            this.casterId       = protocol.ReadShort(buffer);

            this.type = (SkillType)protocol.ReadEnum(buffer, typeof(SkillType));

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {

            protocol.WriteInt(buffer, this.frameId);
            protocol.WriteInt(buffer, this.endFrameId);
            protocol.WriteShort(buffer, this.casterId);

            protocol.WriteByte(buffer, (byte)this.type);

            base.WritePacketData(protocol, buffer, pf);
        }

        /// <summary>
        /// Multiplies the frame span by FrameDuration and divides by 1000. For example, frameId
        /// 100, endFrameId 160 and FrameDuration 50 give 60 * 50 / 1000 = 3. An endFrameId earlier
        /// than frameId gives a negative time.
        /// </summary>
        public float effectTimeInSec
        {
            get
            {
                return (this.endFrameId - this.frameId) * GameDataContainer.WorldData.FrameDuration / 1000.0f;
            }
        }
    }
}
