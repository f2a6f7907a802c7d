/*
 * Sends the clan member list as ClanMemberInfoPD nested packets: a short count, then a short
 * length slot and the member body for each member, then the MSPacket base fields.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_MEMBERS_LIST : MSPacket
	{
		public ClanMemberInfoPD[] members;
		

		public SM_CLAN_MEMBERS_LIST()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			members = new ClanMemberInfoPD[(int)buffer.getShort()];
			for (int i = 0; i < members.Length; i++)
			{
				int length = protocol.ReadShort(buffer);
				// The start of each member body is saved so the reader can then skip past the body
				// by its declared length.
				int pos = buffer.Position;
				
				members[i] = (ClanMemberInfoPD)pf.CreatePacket(buffer, null);
				buffer.position(pos + length);
			}
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, members.Length);
			for (int i = 0; i < members.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				members[i].SetPacketId(pf.GetPacketId(members[i]));
				members[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
