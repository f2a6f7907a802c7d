/*
 * Describes sales on store products and the messages that carry them, either singly, in a list, or
 * by id. Sale records travel as nested packets behind a short length prefix. Readers skip to the
 * end given by the prefix after the factory builds each one, which keeps the buffer aligned.
 * AppProduct.SetSaleData consumes a record, turning costMod and bonusMod into price and amount
 * multipliers and timeToEndInSeconds into a local end time.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using Calleza.Enums;

namespace Calleza.Packets
{
    public class SalePacketData : Packet
    {
        public string productId;
        public float bonusMod;
        /// <summary>
        /// This is a remaining duration, not a timestamp, and AppProduct adds it to the local
        /// clock.
        /// </summary>
        public long timeToEndInSeconds;
        public bool showPopup;
        public SaleType saleType;
        /// <summary>
        /// A positive value here marks an applied sale for AppProduct.IsOnSale.
        /// </summary>
        public long saleId;
        public long uniqueProductId;
        public float costMod;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            productId = protocol.ReadString(buffer);
            bonusMod = protocol.ReadFloat(buffer);
            timeToEndInSeconds = protocol.ReadLong(buffer);
            showPopup = protocol.ReadBool(buffer);
            // saleType travels as a single byte, matching the byte cast in WritePacketData.
            saleType = (SaleType)protocol.ReadEnum(buffer, typeof(SaleType));
            saleId = protocol.ReadLong(buffer);
            uniqueProductId = protocol.ReadLong(buffer);
            costMod = protocol.ReadFloat(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteString(buffer, productId);
            protocol.WriteFloat(buffer, bonusMod);
            protocol.WriteLong(buffer, timeToEndInSeconds);
            protocol.WriteBool(buffer, showPopup);
            protocol.WriteByte(buffer, (byte)saleType);
            protocol.WriteLong(buffer, saleId);
            protocol.WriteLong(buffer, uniqueProductId);
            protocol.WriteFloat(buffer, costMod);
        }
    }

    /// <summary>
    /// Carries only a sale id as a long, which is the whole body.
    /// </summary>
    public class SM_REMOVE_SALE : Packet
    {
        public long saleId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            saleId = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, saleId);
        }
    }

    public class SM_SALES_CONFIGURATION : Packet
    {
        public SalePacketData[] sales;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // Same framing as the purchase list: a short count, then a short length and the nested
            // body for each record. Jumping to pos + length keeps the next record aligned, so a
            // start of 200 plus a length of 52 resumes at 252.
            sales = new SalePacketData[buffer.getShort()];
            for (int i = 0; i < sales.Length; i++)
            {
                int length = protocol.ReadShort(buffer);
                int pos = buffer.Position;
                // If the factory returns anything other than SalePacketData, the cast throws
                // InvalidCastException.
                sales[i] = (SalePacketData)pf.CreatePacket(buffer, null);
                buffer.position(pos + length);
            }
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, sales.Length);
            for (int i = 0; i < sales.Length; i++)
            {
                // A length slot, filled in once the nested body is written.
                protocol.WriteShort(buffer, 0);
                sales[i].SetPacketId(pf.GetPacketId(sales[i]));
                sales[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
        }
    }

    /// <summary>
    /// Empty body: nothing is read or written.
    /// </summary>
    public class SM_SALE_UNLOCK_FAILED : Packet
    {
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        }
    }

    public class SM_UNLOCKED_SALE : Packet
    {
        public SalePacketData sale;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // One nested sale with the same length-prefix framing as each entry of
            // SM_SALES_CONFIGURATION, but without a count.
            int length = protocol.ReadShort(buffer);
            int pos = buffer.Position;
            sale = (SalePacketData)pf.CreatePacket(buffer, null);
            buffer.position(pos + length);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // A placeholder length, as in the list writers, is followed by the nested body stamped
            // with its packet id.
            protocol.WriteShort(buffer, 0);
            sale.SetPacketId(pf.GetPacketId(sale));
            sale.WriteNestedPacketBody(protocol, buffer, pf);
        }
    }
}
