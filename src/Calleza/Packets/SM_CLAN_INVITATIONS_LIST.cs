/*
 * Sends pending clan invitations as a short count followed by ClanInvitationPD nested packets,
 * each behind a short length slot, and then the MSPacket base fields. Read and write walk the
 * array in the same order.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_INVITATIONS_LIST : MSPacket
	{
		public ClanInvitationPD[] invitations;
		

		public SM_CLAN_INVITATIONS_LIST()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			invitations = new ClanInvitationPD[(int)buffer.getShort()];
			for (int i = 0; i < invitations.Length; i++)
			{
				int length = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				
				invitations[i] = (ClanInvitationPD)pf.CreatePacket(buffer, null);
				// After each length the reader saves its position, then moves to that position
				// plus the length, so it lands at the next entry even if the nested reader stopped
				// early.
				buffer.position(pos + length);
			}
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, invitations.Length);
			for (int i = 0; i < invitations.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				invitations[i].SetPacketId(pf.GetPacketId(invitations[i]));
				invitations[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
