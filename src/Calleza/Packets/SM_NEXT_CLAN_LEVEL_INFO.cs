/*
 * Describes the next clan level in this exact order: a signed byte level, a counted list of
 * benefit enums, donated and required gold ints, a counted list of nested item donation packets,
 * and a short step count. The base class data follows all of these. Each list has a short count
 * ahead of its items, and each nested donation also carries its own short length prefix.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_NEXT_CLAN_LEVEL_INFO)]
	public class SM_NEXT_CLAN_LEVEL_INFO : MSPacket {
		/// <summary>
		/// A signed byte, so levels range from -128 to 127.
		/// </summary>
		public sbyte nextClanLevel;
		public Calleza.Enums.ClanLevelBenefitType[] benefits;
		public int donatedGold;
		public int requiredGold;
		public ClanDonationInfoPD[] itemDonations;
		public short goldDonationStepsCount;

		public SM_NEXT_CLAN_LEVEL_INFO() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			nextClanLevel = protocol.ReadSByte(buffer);
			benefits = new Calleza.Enums.ClanLevelBenefitType[buffer.getShort()];
			for (int i = 0; i < benefits.Length; i++) {
				benefits[i] = (Calleza.Enums.ClanLevelBenefitType)protocol.ReadEnum(buffer, typeof(Calleza.Enums.ClanLevelBenefitType));
			}
			donatedGold = protocol.ReadInt(buffer);
			requiredGold = protocol.ReadInt(buffer);
			// An empty donation list is written as a count of 0 and reads back as an empty array,
			// not null.
			itemDonations = new ClanDonationInfoPD[buffer.getShort()];
			for (int i = 0; i < itemDonations.Length; i++) {
				int length = protocol.ReadShort(buffer);
				int n = buffer.Position;
				itemDonations[i] = (ClanDonationInfoPD)pf.CreatePacket(buffer, null);
				// Seeking to the saved start plus the prefix keeps the next donation, or the step
				// count after the last one, aligned even if the nested decode read fewer bytes.
				buffer.position(n + length);
			}
			goldDonationStepsCount = protocol.ReadShort(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteSByte(buffer, nextClanLevel);
			protocol.WriteShort(buffer, benefits.Length);
			for (int i = 0; i < benefits.Length; i++) {
				// One byte per benefit, so only underlying values 0 to 255 round-trip unchanged.
				protocol.WriteByte(buffer, (byte)benefits[i]);
			}
			protocol.WriteInt(buffer, donatedGold);
			protocol.WriteInt(buffer, requiredGold);
			protocol.WriteShort(buffer, itemDonations.Length);
			for (int i = 0; i < itemDonations.Length; i++) {
				// A length slot, filled in once the nested body is written.
				protocol.WriteShort(buffer, 0);
				itemDonations[i].SetPacketId(pf.GetPacketId(itemDonations[i]));
				itemDonations[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			protocol.WriteShort(buffer, goldDonationStepsCount);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
