/*
 * Carries a single leader flag as one bool, read and written the same way and followed by the
 * MSPacket base fields. Unlike the member role update, it carries no player id.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_LEADER_CHANGED : MSPacket
	{
		public bool leader;
		

		public SM_CLAN_LEADER_CHANGED()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			leader = protocol.ReadBool(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteBool(buffer, leader);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
