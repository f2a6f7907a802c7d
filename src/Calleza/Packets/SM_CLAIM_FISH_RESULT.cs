/*
 * Carries a fish id and an evolution id as signed bytes, then a FishUnlockResult written as a
 * single byte. The layout matches SM_UNLOCK_FISH_RESULT field for field.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using Calleza.Enums;

namespace Calleza.Packets{
public class SM_CLAIM_FISH_RESULT : Packet{
	public sbyte fishId;
	public sbyte evolutionId;
	public FishUnlockResult result;
	protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
	    fishId = protocol.ReadSByte(buffer);
	    evolutionId = protocol.ReadSByte(buffer);
		result = (FishUnlockResult)protocol.ReadEnum(buffer, typeof(FishUnlockResult));
	}
	protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
		protocol.WriteSByte(buffer, fishId);
	    protocol.WriteSByte(buffer, evolutionId);
		protocol.WriteByte(buffer, (byte)result);
	}
}
}
