/*
 * Carries a replacement clan description as one string, placed before the base class's data in
 * both directions.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_CHANGE_CLAN_DESCRIPTION : MSPacket 
	{
		public string newDescription;

		public CM_CHANGE_CLAN_DESCRIPTION() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// No length or content limit is applied here; whatever string the protocol decodes is
			// stored as is.
			newDescription = protocol.ReadString(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteString(buffer, newDescription);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
