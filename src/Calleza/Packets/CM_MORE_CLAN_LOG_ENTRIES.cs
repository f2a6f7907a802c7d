/*
 * Carries one int, oldestKnownLogEntryId, handled ahead of the base class's data on both read and
 * write.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_MORE_CLAN_LOG_ENTRIES : MSPacket 
	{
		public int oldestKnownLogEntryId;

		public CM_MORE_CLAN_LOG_ENTRIES() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// No range check is applied; the value is stored exactly as decoded.
			oldestKnownLogEntryId = protocol.ReadInt(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, oldestKnownLogEntryId);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
