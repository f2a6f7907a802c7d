/*
 * Sends one clan ranking table: its id, its refresh and reset times, the top clans as
 * length-prefixed ClanRankingsEntry nested packets, and the current clan's position and points. It
 * derives from Packet rather than MSPacket and reads and writes every field itself.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_RANKING : Packet
	{
		public sbyte rankingId;
		public long refreshTime;
		public long resetTime;
		public ClanRankingsEntry[] topClans;
		public int currentClanPosition;
		public long currentClanPoints;
		

		public SM_CLAN_RANKING()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			rankingId = protocol.ReadSByte(buffer);
			refreshTime = protocol.ReadLong(buffer);
			resetTime = protocol.ReadLong(buffer);
			// The count of top clans is read straight from the buffer as a short, and a negative
			// count makes the allocation throw.
			topClans = new ClanRankingsEntry[(int)buffer.getShort()];
			for (int i = 0; i < topClans.Length; i++)
			{
				int length = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				
				topClans[i] = (ClanRankingsEntry)pf.CreatePacket(buffer, null);
				buffer.position(pos + length);
			}
			
			// The current clan's fields come after the whole list, so the reader must finish
			// skipping every entry before it reads them.
			currentClanPosition = protocol.ReadInt(buffer);
			currentClanPoints = protocol.ReadLong(buffer);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, rankingId);
			protocol.WriteLong(buffer, refreshTime);
			protocol.WriteLong(buffer, resetTime);
			protocol.WriteShort(buffer, topClans.Length);
			for (int i = 0; i < topClans.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				topClans[i].SetPacketId(pf.GetPacketId(topClans[i]));
				topClans[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			
			protocol.WriteInt(buffer, currentClanPosition);
			protocol.WriteLong(buffer, currentClanPoints);
		}
	}
}
