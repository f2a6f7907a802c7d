/*
 * Puts an int seconds value before the inherited fish id and evolution id bytes. Reading and
 * writing handle it first, so both sides keep the same field order.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
public class CM_CLAIM_FISH_NOW : CM_UNLOCK_FISH{
	public int timeLeftSec;
	protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
	    timeLeftSec = protocol.ReadInt(buffer);
		base.ReadPacketData(protocol, buffer, pf);
	}
	protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
	    protocol.WriteInt(buffer, timeLeftSec);
		base.WritePacketData(protocol, buffer, pf);
	}
}
}
