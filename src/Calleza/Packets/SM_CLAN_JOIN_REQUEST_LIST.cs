/*
 * Sends pending join requests as ClanJoinRequestInfoPD entries: a short count, then each entry
 * behind a short length slot, then the MSPacket base fields.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_JOIN_REQUEST_LIST : MSPacket
	{
		public ClanJoinRequestInfoPD[] pendingRequests;
		

		public SM_CLAN_JOIN_REQUEST_LIST()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// A count of 0 gives an empty array and skips the loop, while a negative count makes
			// the allocation throw.
			pendingRequests = new ClanJoinRequestInfoPD[(int)buffer.getShort()];
			for (int i = 0; i < pendingRequests.Length; i++)
			{
				int length = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				
				pendingRequests[i] = (ClanJoinRequestInfoPD)pf.CreatePacket(buffer, null);
				buffer.position(pos + length);
			}
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// pendingRequests must be set before writing, because a null array fails at Length.
			protocol.WriteShort(buffer, pendingRequests.Length);
			for (int i = 0; i < pendingRequests.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				pendingRequests[i].SetPacketId(pf.GetPacketId(pendingRequests[i]));
				pendingRequests[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
