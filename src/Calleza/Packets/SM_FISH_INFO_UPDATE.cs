/*
 * Carries the basic state of one fish: id, Rarity, rank points, experience, level, skin id and a
 * tournament cooldown timestamp stored as a long. It is the lowest level of the fish info chain.
 * So on every derived packet its fields come last, just before the MSPacket base.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_FISH_INFO_UPDATE : MSPacket 
	{
		public sbyte fishId;
		public Rarity rarity;
		public int rankPoints;
		public int exp;
		public sbyte fishLvl;
		public sbyte skinId;
		public long tournamentCooldownTimestamp;
		
		public SM_FISH_INFO_UPDATE() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.fishId = protocol.ReadSByte(buffer);
			this.rarity = (Rarity)protocol.ReadEnum(buffer, typeof(Rarity));
			this.rankPoints = protocol.ReadInt(buffer);
			this.exp = protocol.ReadInt(buffer);
			this.fishLvl = protocol.ReadSByte(buffer);
			this.skinId = protocol.ReadSByte(buffer);
			this.tournamentCooldownTimestamp = protocol.ReadLong(buffer);

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, this.fishId);
			// Rarity goes through a byte cast, so only values 0 to 255 come back intact through
			// ReadEnum.
			protocol.WriteByte(buffer, (byte)this.rarity);
			protocol.WriteInt(buffer, this.rankPoints);
			protocol.WriteInt(buffer, this.exp);
			protocol.WriteSByte(buffer, this.fishLvl);
			protocol.WriteSByte(buffer, this.skinId);
			protocol.WriteLong(buffer, this.tournamentCooldownTimestamp);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
