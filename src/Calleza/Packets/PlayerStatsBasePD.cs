/*
 * Holds a player stats block: gamesPlayed, gamesWon, consecutiveLoginDays, registrationDate and
 * highestChipsLevel. Three ints and then two longs are read and written in that exact order. The
 * class derives straight from Packet and makes no base call, so these five values are its whole
 * body.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class PlayerStatsBasePD :Packet
    {
        public int gamesPlayed;
        public int gamesWon;
        public int consecutiveLoginDays;
        public long registrationDate;
        public long highestChipsLevel;

        public PlayerStatsBasePD() : base() { }
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // Nothing checks gamesWon against gamesPlayed or rejects negatives; every value passes
            // through unchanged.
            this.gamesPlayed = protocol.ReadInt(buffer);
            this.gamesWon = protocol.ReadInt(buffer);
            this.consecutiveLoginDays = protocol.ReadInt(buffer);
            // registrationDate is carried as a raw long with no conversion, so both ends must
            // agree on its unit.
            this.registrationDate = protocol.ReadLong(buffer);
            this.highestChipsLevel = protocol.ReadLong(buffer);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.gamesPlayed);
            protocol.WriteInt(buffer, this.gamesWon);
            protocol.WriteInt(buffer, this.consecutiveLoginDays);
            protocol.WriteLong(buffer, this.registrationDate);
            protocol.WriteLong(buffer, this.highestChipsLevel);
        }
    }
}
