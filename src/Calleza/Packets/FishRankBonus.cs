/*
 * Pairs a BonusType with a signed-byte modifier, serialized before the base MSPacket fields. The
 * factory registers it as 62001, alongside DeathMatchEndEntry and apart from the other fish types.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using Calleza.Enums;


namespace Calleza.Packets
{
	public class FishRankBonus : MSPacket
	{
		public BonusType bonus;
		public sbyte bonusMod;

		// Default constructor for reflection
		public FishRankBonus()
		{
		}


		override protected void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			bonus = (BonusType)protocol.ReadEnum(buffer, typeof(BonusType));
			bonusMod = protocol.ReadSByte(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		override protected void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// The enum is narrowed to one byte here, so only BonusType values from 0 to 255 can be
			// written unchanged.
			protocol.WriteByte(buffer, (byte)bonus);
			protocol.WriteSByte(buffer, bonusMod);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
