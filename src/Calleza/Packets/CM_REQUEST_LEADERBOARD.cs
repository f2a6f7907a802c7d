/*
 * Requests a leaderboard keyed by groupId, rankingId, periodId and type. These go out as sbyte,
 * sbyte, int and a byte-cast LeaderboardType, and are read back in that same order. The MSPacket
 * base call adds nothing after them.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using Calleza.Enums;

namespace Calleza.Packets
{
    public class CM_REQUEST_LEADERBOARD : MSPacket
    {
    	public sbyte groupId;
    	public sbyte rankingId;
    	public int periodId;
    	public LeaderboardType type;

        public CM_REQUEST_LEADERBOARD() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
			this.groupId = protocol.ReadSByte(buffer);
			this.rankingId = protocol.ReadSByte(buffer);
			this.periodId = protocol.ReadInt(buffer);
			// Read through ReadEnum but written with WriteByte, so LeaderboardType values outside
			// 0–255 lose their high bits on the write side.
			this.type = (LeaderboardType) protocol.ReadEnum(buffer, typeof(LeaderboardType));
            base.ReadPacketData (protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
           	protocol.WriteSByte(buffer, this.groupId);
			protocol.WriteSByte(buffer, this.rankingId);
			protocol.WriteInt(buffer, this.periodId);
			protocol.WriteByte(buffer, (byte)this.type);
            base.WritePacketData (protocol, buffer, pf);
        }
    }
}
