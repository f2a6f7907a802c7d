/*
 * A client request that names one daily task to claim. It sends an int task id, then the period,
 * then whatever MSPacket encodes, and reading consumes them in the same order.
 */
namespace Calleza.Packets
{
    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class CM_CLAIM_DAILY_TASK_REWARD : MSPacket
    {
        public int taskId;
        public DailyTaskPeriod period;

        public CM_CLAIM_DAILY_TASK_REWARD()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.taskId = protocol.ReadInt(buffer);
            this.period = (DailyTaskPeriod)protocol.ReadEnum(buffer, typeof(DailyTaskPeriod));

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.taskId);
            // The period is cast to a single byte, so only enum values from 0 to 255 come back
            // unchanged on read.
            protocol.WriteByte(buffer, (byte)this.period);
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
