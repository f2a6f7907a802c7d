/*
 * Confirms a newly created clan with its long id and its name string. The id is read and written
 * before the name, and the MSPacket base fields come after both.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_CREATION_SUCCEEDED : MSPacket
	{
		public long clanId;
		public string clanName;
		

		public SM_CLAN_CREATION_SUCCEEDED()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			clanId = protocol.ReadLong(buffer);
			clanName = protocol.ReadString(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, clanId);
			protocol.WriteString(buffer, clanName);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
