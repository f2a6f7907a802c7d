/*
 * Describes one fish level as an int experience cost, a BonusType and a float modifier, written in
 * that order.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using Calleza.Enums;

namespace Calleza.Packets{
public class FishLevelTemplate : Packet{
	public int expCost;
	public BonusType bonus;
	public float bonusMod;
	protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
		expCost = protocol.ReadInt(buffer);
		bonus = (BonusType) protocol.ReadEnum(buffer, typeof(BonusType));
		bonusMod = protocol.ReadFloat(buffer);
	}
	protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
		protocol.WriteInt(buffer, expCost);
		// The cast to byte keeps only the low 8 bits, so any BonusType value above 255 would be
		// truncated on the wire.
		protocol.WriteByte(buffer, (byte) bonus);
		protocol.WriteFloat(buffer, bonusMod);
	}
}
}
