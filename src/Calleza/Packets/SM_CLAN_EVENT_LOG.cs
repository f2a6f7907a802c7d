/*
 * Sends the clan event log as a short count and then one nested ClanEventLogEntryPD per entry,
 * each preceded by a short length slot. The MSPacket base fields follow the list.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_EVENT_LOG : MSPacket
	{
		public ClanEventLogEntryPD[] events;
		

		public SM_CLAN_EVENT_LOG()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			events = new ClanEventLogEntryPD[(int)buffer.getShort()];
			for (int i = 0; i < events.Length; i++)
			{
				int length = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				
				events[i] = (ClanEventLogEntryPD)pf.CreatePacket(buffer, null);
				// Moving to the entry's start plus its declared length keeps the next read
				// aligned, whatever CreatePacket consumed.
				buffer.position(pos + length);
			}
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// A null events array fails here at Length.
			protocol.WriteShort(buffer, events.Length);
			for (int i = 0; i < events.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				events[i].SetPacketId(pf.GetPacketId(events[i]));
				events[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
