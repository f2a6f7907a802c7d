/*
 * Carries a clan description as a single string, passed through the protocol's string methods and
 * followed by the MSPacket base fields. No length limit is checked here.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_DESCRIPTION : MSPacket
	{
		public string description;
		

		public SM_CLAN_DESCRIPTION()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			description = protocol.ReadString(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteString(buffer, description);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
