/*
 * Reuses the parent's wire layout unchanged, because both overrides only call the base, so the
 * packet carries a fish id byte and an evolution id byte.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
public class CM_CLAIM_FISH : CM_UNLOCK_FISH{
	protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
		base.ReadPacketData(protocol, buffer, pf);
	}
	protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
		base.WritePacketData(protocol, buffer, pf);
	}
}
}
