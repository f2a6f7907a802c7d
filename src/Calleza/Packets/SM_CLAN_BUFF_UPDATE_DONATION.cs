/*
 * Reports a new donated gold total for one clan buff, as a short buff id then an int amount. Read
 * and write use the same order and call the MSPacket base last, so base fields trail these two.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_BUFF_UPDATE_DONATION : MSPacket
	{
		public short buffId;
		public int newDonatedGold;
		

		public SM_CLAN_BUFF_UPDATE_DONATION()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			buffId = protocol.ReadShort(buffer);
			newDonatedGold = protocol.ReadInt(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, buffId);
			protocol.WriteInt(buffer, newDonatedGold);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
