/*
 * Describes one store product record and a message carrying an array of such records. Each record
 * sits on the wire as a nested packet behind a short length prefix, with a short count in front of
 * the whole list. Reading builds each record through the packet factory and then jumps to the end
 * given by the prefix. The parser therefore stays aligned even if the record's own reader consumes
 * fewer or more bytes. AppProduct.InitProduct copies a record's fields into a product.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using Calleza.Enums;

namespace Calleza.Packets
{
    /// <summary>
    /// The fields are listed in wire order, and ReadPacketData and WritePacketData must list them
    /// identically.
    /// </summary>
    public class PurchaseConfigPacketData : Packet
    {
        public string productId;
        public int count;
        public ProductType productType;
        /// <summary>
        /// How the two extra values are used depends on productType, and AppProduct combines them
        /// into an item id.
        /// </summary>
        public short productExtraVal;
        public short productExtraVal2;
        public string name;
        public bool addsVipBadge;   // hot button
        public sbyte imageId;
        public bool bestSeller;     // best value
        public sbyte displayOrder;
        public float countMod;
        public string priceToDisplay;
        public float priceValue;
        public string currency;
        public MarketType marketType;
        public bool isAvailOnSalesOnly;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            productId = protocol.ReadString(buffer);
            count = protocol.ReadInt(buffer);
            // Both enums, productType and marketType, are written as a single byte each, so their
            // values must fit in a byte.
            productType = (ProductType)protocol.ReadEnum(buffer, typeof(ProductType));
            productExtraVal = protocol.ReadShort(buffer);
            productExtraVal2 = protocol.ReadShort(buffer);
            name = protocol.ReadString(buffer);
            addsVipBadge = protocol.ReadBool(buffer);
            imageId = protocol.ReadSByte(buffer);
            bestSeller = protocol.ReadBool(buffer);
            displayOrder = protocol.ReadSByte(buffer);
            countMod = protocol.ReadFloat(buffer);
            priceToDisplay = protocol.ReadString(buffer);
            priceValue = protocol.ReadFloat(buffer);
            currency = protocol.ReadString(buffer);
            marketType = (MarketType)protocol.ReadEnum(buffer, typeof(MarketType));
            isAvailOnSalesOnly = protocol.ReadBool(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteString(buffer, productId);
            protocol.WriteInt(buffer, count);
            protocol.WriteByte(buffer, (byte)productType);
            protocol.WriteShort(buffer, productExtraVal);
            protocol.WriteShort(buffer, productExtraVal2);
            protocol.WriteString(buffer, name);
            protocol.WriteBool(buffer, addsVipBadge);
            protocol.WriteSByte(buffer, imageId);
            protocol.WriteBool(buffer, bestSeller);
            protocol.WriteSByte(buffer, displayOrder);
            protocol.WriteFloat(buffer, countMod);
            protocol.WriteString(buffer, priceToDisplay);
            protocol.WriteFloat(buffer, priceValue);
            protocol.WriteString(buffer, currency);
            protocol.WriteByte(buffer, (byte)marketType);
            protocol.WriteBool(buffer, isAvailOnSalesOnly);
        }
    }

    public class SM_PURCHASES_CONFIGURATION : Packet
    {
        public PurchaseConfigPacketData[] purchaseConfiguration;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // The entry count is a short read directly from the buffer, so one message holds at
            // most 32767 records.
            purchaseConfiguration = new PurchaseConfigPacketData[buffer.getShort()];
            for (int i = 0; i < purchaseConfiguration.Length; i++)
            {
                // Remembering where each record starts lets the loop skip to pos + length
                // afterwards. For example, pos 100 and length 40 put the next prefix at 140,
                // whatever the factory consumed.
                int length = protocol.ReadShort(buffer);
                int pos = buffer.Position;
                // If the factory returns any other packet type, the cast throws
                // InvalidCastException.
                purchaseConfiguration[i] = (PurchaseConfigPacketData)pf.CreatePacket(buffer, null);
                buffer.position(pos + length);
            }
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, purchaseConfiguration.Length);
            for (int i = 0; i < purchaseConfiguration.Length; i++)
            {
                // A length slot, filled in once the nested body is written.
                protocol.WriteShort(buffer, 0);
                // Each record is stamped with its packet id from the factory before its nested
                // body is written.
                purchaseConfiguration[i].SetPacketId(pf.GetPacketId(purchaseConfiguration[i]));
                purchaseConfiguration[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
        }
    }
}
