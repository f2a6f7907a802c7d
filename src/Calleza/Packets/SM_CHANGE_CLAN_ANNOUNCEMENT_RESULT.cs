/*
 * Carries one AnnouncementChangeResult, read through ReadEnum and written as one byte, ahead of
 * the base class's data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using Calleza.Enums;

namespace Calleza.Packets
{
	public class SM_CHANGE_CLAN_ANNOUNCEMENT_RESULT : MSPacket 
	{
		public AnnouncementChangeResult result;

		public SM_CHANGE_CLAN_ANNOUNCEMENT_RESULT() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			result = (AnnouncementChangeResult)protocol.ReadEnum(buffer, typeof(AnnouncementChangeResult));
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// Result values above 255 would be truncated by this cast, breaking the round trip.
			protocol.WriteByte(buffer, (byte)result);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
