/*
 * Player profile data sent over the network: id, avatar, display name, experience, level, social
 * id, chip count and a VIP flag. It extends Packet directly and calls no base serialization, so
 * the body consists of exactly these eight fields.
 */
using UnityEngine;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class PublicPlayerInfoBasePD : BranoVex.Network.Packets.Packet
    {
        public long uniqueId;
        public int avatarId;
        public string displayName;
        public long exp;
        public int level;
        public string facebookId;
        public long chips;
        public bool isVip;

        protected override void ReadPacketData(IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, IPacketFactory pf)
        {
            // The wire order is long, int, string, long, int, string, long, bool, and
            // WritePacketData mirrors it. Changing either side alone misaligns every field after
            // the change.
            uniqueId = protocol.ReadLong(buffer);
            avatarId = protocol.ReadInt(buffer);
            displayName = protocol.ReadString(buffer);
            exp = protocol.ReadLong(buffer);
            level = protocol.ReadInt(buffer);
            facebookId = protocol.ReadString(buffer);
            chips = protocol.ReadLong(buffer);
            isVip = protocol.ReadBool(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, uniqueId);
            protocol.WriteInt(buffer, avatarId);
            protocol.WriteString(buffer, displayName);
            protocol.WriteLong(buffer, exp);
            protocol.WriteInt(buffer, level);
            protocol.WriteString(buffer, facebookId);
            protocol.WriteLong(buffer, chips);
            protocol.WriteBool(buffer, isVip);
        }
    }
}
