
/*
 * Sends one friendName string ahead of the base packet data, in the same order on the read and
 * write sides.
 */
namespace Calleza.Packets
{
	public class SM_FRIEND_JOINED : MSPacket
	{
		#region members

		public string friendName;

		#endregion
		//--------------------------------------------------------------------------
		#region public

		public SM_FRIEND_JOINED()
		{
		}

		#endregion
		//--------------------------------------------------------------------------
		#region protected

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			friendName = protocol.ReadString(buffer);
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			// The name goes first; any added field must sit in the same place relative to this
			// string in both methods, or the reader will misparse it.
			protocol.WriteString (buffer, friendName);
			base.WritePacketData (protocol, buffer, pf);
		}

		#endregion
	}
}
