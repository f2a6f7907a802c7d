/*
 * Encodes one fish evolution as two signed bytes, fish id then evolution id, followed by the
 * MSPacket base body; the claim packets derive from this layout.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
public class CM_UNLOCK_FISH : MSPacket{
	public sbyte fishId;
	public sbyte evolutionId;
	protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
	    fishId = protocol.ReadSByte(buffer);
	    evolutionId = protocol.ReadSByte(buffer);
		// Base fields come after the two bytes, so the reader and the writer must keep this order.
		base.ReadPacketData(protocol, buffer, pf);
	}
	protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
	    protocol.WriteSByte(buffer, fishId);
	    protocol.WriteSByte(buffer, evolutionId);
		base.WritePacketData(protocol, buffer, pf);
	}
}
}
