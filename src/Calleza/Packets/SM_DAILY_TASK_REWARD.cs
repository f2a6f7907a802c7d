/*
 * A server message carrying a task id and period, the same two fields that
 * CM_CLAIM_DAILY_TASK_REWARD sends, plus a DailyTaskClaimResult, ahead of MSPacket's fields.
 */
namespace Calleza.Packets
{
    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_DAILY_TASK_REWARD : MSPacket
    {
        public int taskId;
        public DailyTaskPeriod period;

        public DailyTaskClaimResult result;
        public SM_DAILY_TASK_REWARD()
        {

        }


        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.taskId = protocol.ReadInt(buffer);
            this.period = (DailyTaskPeriod)protocol.ReadEnum(buffer, typeof(DailyTaskPeriod));
            this.result = (DailyTaskClaimResult)protocol.ReadEnum(buffer, typeof(DailyTaskClaimResult));

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.taskId);
            // Period and result are each cast to a single byte, so their enum values must lie
            // between 0 and 255, and they are read back in this same order.
            protocol.WriteByte(buffer, (byte)this.period);
            protocol.WriteByte(buffer, (byte)this.result);

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
