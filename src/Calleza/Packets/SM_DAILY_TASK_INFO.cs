/*
 * A server description of one daily task. It holds the id, fish id, period, task type, a nested
 * FishBowlTemplate reward, and progress with maxProgress, then MSPacket's fields. The reward sits
 * in the middle behind a short length, so every field after it depends on the reader skipping
 * exactly that many bytes.
 */
namespace Calleza.Packets
{
    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_DAILY_TASK_INFO : MSPacket
    {
        public int taskId;

        public sbyte fishId;

        public DailyTaskPeriod period;

        public DailyTaskType type;

        public FishBowlTemplate reward;

        public int progress;

        public int maxProgress;

        public SM_DAILY_TASK_INFO()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.taskId    = protocol.ReadInt(buffer);
            this.fishId    = protocol.ReadSByte(buffer);
            this.period    = (DailyTaskPeriod)protocol.ReadEnum(buffer, typeof(DailyTaskPeriod));
            this.type      = (DailyTaskType)protocol.ReadEnum(buffer, typeof(DailyTaskType));

            // len is the reward's length. Setting the position to rem plus len before reading
            // progress keeps progress and maxProgress aligned however many bytes CreatePacket
            // consumed.
            var len = protocol.ReadShort(buffer);
            var rem = buffer.Position;
            
            this.reward    = (FishBowlTemplate)pf.CreatePacket(buffer, null);
            buffer.position(rem + len);

            this.progress     = protocol.ReadInt(buffer);
            this.maxProgress  = protocol.ReadInt(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.taskId);
            protocol.WriteSByte(buffer, this.fishId);
            protocol.WriteByte(buffer, (byte)this.period);
            protocol.WriteByte(buffer, (byte)this.type);

            // Writes the short slot that the reader treats as the reward length, then the reward
            // with its packet id from the factory. reward must be non-null, or the SetPacketId
            // call throws NullReferenceException.
            protocol.WriteShort(buffer, 0);

            this.reward.SetPacketId(pf.GetPacketId(this.reward));
            this.reward.WriteNestedPacketBody(protocol, buffer, pf);
            
            protocol.WriteInt(buffer, this.progress);
            protocol.WriteInt(buffer, this.maxProgress);
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
