/*
 * Carries a single int, premiumCurrency, read and written in the same slot. The class derives
 * directly from Packet and calls no base method, so this int is its entire body.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class PrivatePlayerInfoBasePD : Packet
    {
        public int premiumCurrency;

        public PrivatePlayerInfoBasePD() : base() { }
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.premiumCurrency = protocol.ReadInt(buffer);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.premiumCurrency);
        }
    }
}
