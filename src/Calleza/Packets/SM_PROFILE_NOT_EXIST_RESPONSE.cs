
/*
 * Replies with a single long uniqueId, written before the base packet data and read back in the
 * same order.
 */
namespace Calleza.Packets
{
	public class SM_PROFILE_NOT_EXIST_RESPONSE : MSPacket
	{
		#region members

		public long uniqueId;

		#endregion
		//--------------------------------------------------------------------------
		#region public

		public SM_PROFILE_NOT_EXIST_RESPONSE()
		{
		}

		#endregion
		//--------------------------------------------------------------------------
		#region protected

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			// Only this long precedes the base data, so the reader's position after it is exactly
			// where the base fields begin.
			uniqueId = protocol.ReadLong(buffer);
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteLong (buffer, uniqueId);
			base.WritePacketData (protocol, buffer, pf);
		}

		#endregion
	}
}
