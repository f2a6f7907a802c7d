/*
 * Defines a world region record and its background fish entries, both written as nested packets. A
 * region carries two signed-byte values, six short fishbowl ids in fixed order from noob to
 * legendary, and a count-prefixed list of fish, each fish in its own size-framed packet. A fish
 * entry is four plain values ending in a short weight.
 */
using Calleza.Enums;

namespace Calleza.Packets
{
	public class WorldRegionData : MSPacket
	{
		public sbyte regionId;
		public sbyte reqLevel;
		public short noobFishbowlId;
		public short commonFishbowlId;
		public short uncommonFishbowlId;
		public short rareFishbowlId;
		public short epicFishbowlId;
		public short legendaryFishbowlId;
		public WorldRegionBackgroundFishData[] backgroundFish;

		public WorldRegionData()
		{
		}

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			regionId = protocol.ReadSByte(buffer);
			reqLevel = protocol.ReadSByte(buffer);
			noobFishbowlId = protocol.ReadShort(buffer);
			commonFishbowlId = protocol.ReadShort(buffer);
			uncommonFishbowlId = protocol.ReadShort(buffer);
			rareFishbowlId = protocol.ReadShort(buffer);
			epicFishbowlId = protocol.ReadShort(buffer);
			legendaryFishbowlId = protocol.ReadShort(buffer);
			// The fish count is read with buffer.getShort, and zero gives an empty array.
			// backgroundFish must still be non-null when writing, because its Length is written
			// unconditionally.
			backgroundFish = new WorldRegionBackgroundFishData[buffer.getShort()];
			for(int i = 0; i < backgroundFish.Length; ++i)
			{
				int payloadSize = protocol.ReadShort(buffer);
				int position = buffer.Position;
				backgroundFish[i] = (WorldRegionBackgroundFishData)pf.CreatePacket(buffer, null);
				// Moving to the declared end of each fish frame means any extra bytes after the
				// four fish values are passed over.
				buffer.position(position + payloadSize);

			}

			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, regionId);
			protocol.WriteSByte(buffer, reqLevel);
			protocol.WriteShort(buffer, noobFishbowlId);
			protocol.WriteShort(buffer, commonFishbowlId);
			protocol.WriteShort(buffer, uncommonFishbowlId);
			protocol.WriteShort(buffer, rareFishbowlId);
			protocol.WriteShort(buffer, epicFishbowlId);
			protocol.WriteShort(buffer, legendaryFishbowlId);
			protocol.WriteShort(buffer, backgroundFish.Length);
			for(int i = 0; i < backgroundFish.Length; ++i)
			{
				protocol.WriteShort(buffer, 0);
				backgroundFish[i].SetPacketId(pf.GetPacketId(backgroundFish[i]));
				backgroundFish[i].WriteNestedPacketBody(protocol, buffer, pf);

			}

			base.WritePacketData (protocol, buffer, pf);
		}
	}

	/// <summary>
	/// Fish entry body: id, rarity, evo and weight, then the base data; its reader and writer list
	/// the same four values in the same order.
	/// </summary>
	public class WorldRegionBackgroundFishData : MSPacket
	{
		public sbyte id;
		public Rarity rarity;
		public sbyte evo;
		public short weight;

		public WorldRegionBackgroundFishData()
		{
		}

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			id = protocol.ReadSByte(buffer);
			rarity = (Rarity)protocol.ReadEnum(buffer, typeof(Rarity));
			evo = protocol.ReadSByte(buffer);
			weight = protocol.ReadShort(buffer);

			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, id);
			// Rarity goes out as one byte from a cast, while the reader above decodes it through
			// ReadEnum with the Rarity type.
			protocol.WriteByte(buffer, (byte)rarity);
			protocol.WriteSByte(buffer, evo);
			protocol.WriteShort(buffer, weight);

			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
