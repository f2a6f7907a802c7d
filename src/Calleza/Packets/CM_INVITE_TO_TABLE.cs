/*
 * Serializes a list of friend ids as a short count followed by one long per id, then hands the
 * rest of the body to the MSPacket base. Read and write keep the same order: count, ids, base
 * data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
    public class CM_INVITE_TO_TABLE : MSPacket
    {
        public long[] friendIds;

        public CM_INVITE_TO_TABLE()
        {

        }
        
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            int size = buffer.getShort();
            // The count sizes the array, so a count of 0 yields an empty array and no ids are
            // read.
            friendIds = new long[size];
            for (int i = 0; i < size; i++)
            {
                friendIds[i] = protocol.ReadLong(buffer);
            }
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, friendIds.Length);
            for (int i = 0; i < friendIds.Length; i++)
            {
                protocol.WriteLong(buffer, friendIds[i]);
            }
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
