/*
 * Reports why clan creation failed as a single ClanCreationFailReason value, followed by the
 * MSPacket base fields.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_CREATION_FAILED : MSPacket
	{
		public Calleza.Enums.ClanCreationFailReason reason;
		

		public SM_CLAN_CREATION_FAILED()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			reason = (Calleza.Enums.ClanCreationFailReason)protocol.ReadEnum(buffer, typeof(Calleza.Enums.ClanCreationFailReason));
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// The reason goes out as one byte through a cast and comes back through ReadEnum, so
			// both ends must agree on the enum's numbering.
			protocol.WriteByte(buffer, (byte)reason);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
