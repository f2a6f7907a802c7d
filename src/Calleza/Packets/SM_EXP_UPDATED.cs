/*
 * Server message holding experience as a long followed by level as an int. Both methods keep that
 * order and touch no base data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_EXP_UPDATED : Packet
	{
		public long exp;
		public int lvl;


		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			exp = protocol.ReadLong(buffer);
			lvl = protocol.ReadInt(buffer);
		}



		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, exp);
			protocol.WriteInt(buffer, lvl);
		}
    }
}
