/*
 * Describes one clan forge entry: what it produces, its status, its level and gold requirements,
 * and a list of ingredient donation records. The scalar fields come first in a fixed order,
 * followed by a short count. Each ingredient is then a length-prefixed nested ClanDonationInfoPD
 * created by the packet factory, and on read the length prefix decides where the next record
 * starts.
 */
using System;

namespace Calleza.Packets
{
	public class ClanForgePD : MSPacket
	{
		public int forgeId;
		public Calleza.Enums.ClanItemForgeType productType;
		public short productId;
		public Calleza.Enums.ClanItemForgeStatus status;
		public sbyte requiredClanLevel;
		public int donatedGold;
		public int requiredGold;
		public int goldDonationStep;
		public ClanDonationInfoPD[] ingredients;

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			forgeId = protocol.ReadInt(buffer);
			productType = (Calleza.Enums.ClanItemForgeType)protocol.ReadEnum(buffer, typeof(Calleza.Enums.ClanItemForgeType));
			productId = protocol.ReadShort(buffer);
			status = (Calleza.Enums.ClanItemForgeStatus)protocol.ReadEnum(buffer, typeof(Calleza.Enums.ClanItemForgeStatus));
			requiredClanLevel = protocol.ReadSByte(buffer);
			donatedGold = protocol.ReadInt(buffer);
			requiredGold = protocol.ReadInt(buffer);
			goldDonationStep = protocol.ReadInt(buffer);
			// The count is read straight from the buffer as a short; a count of zero gives an
			// empty array and skips the loop.
			ingredients = new ClanDonationInfoPD[(int)buffer.getShort()];
			for (int i = 0; i < ingredients.Length; i++)
			{
				int packetLength = protocol.ReadShort(buffer);
				int originalPosition = buffer.Position;
				ingredients[i] = (ClanDonationInfoPD)pf.CreatePacket(buffer, null);
				// Jumps to the end of the nested record by its stated length, whatever
				// CreatePacket consumed. For example, a length of 10 read with the body starting
				// at position 120 leaves the buffer at 130.
				buffer.position(originalPosition + packetLength);
			}
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteInt(buffer, forgeId);
			protocol.WriteByte(buffer, (byte)productType);
			protocol.WriteShort(buffer, productId);
			protocol.WriteByte(buffer, (byte)status);
			protocol.WriteSByte(buffer, requiredClanLevel);
			protocol.WriteInt(buffer, donatedGold);
			protocol.WriteInt(buffer, requiredGold);
			protocol.WriteInt(buffer, goldDonationStep);
			// ingredients must not be null here, because its Length is read.
			protocol.WriteShort(buffer, ingredients.Length);
			for (int i = 0; i < ingredients.Length; i++)
			{
				// A length slot, filled in once the nested body is written.
				protocol.WriteShort(buffer, 0);
				ingredients[i].SetPacketId(pf.GetPacketId(ingredients[i]));
				ingredients[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
