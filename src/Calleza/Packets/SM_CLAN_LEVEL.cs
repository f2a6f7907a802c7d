/*
 * Carries the clan level as one signed byte, so only levels from -128 to 127 fit. Read and write
 * mirror each other and then defer to the MSPacket base.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_LEVEL : MSPacket
	{
		public sbyte clanLevel;
		

		public SM_CLAN_LEVEL()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			clanLevel = protocol.ReadSByte(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, clanLevel);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
