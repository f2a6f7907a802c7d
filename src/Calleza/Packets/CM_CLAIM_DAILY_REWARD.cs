
/*
 * Defines a request packet with no fields of its own. Both overrides pass straight to the MSPacket
 * base, so the packet body is only whatever the base reads and writes.
 */
namespace Calleza.Packets
{
	public class CM_CLAIM_DAILY_REWARD : MSPacket
	{
		#region public

		public CM_CLAIM_DAILY_REWARD()
		{
		}

		#endregion
		//--------------------------------------------------------------------------
		#region protected

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{

			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{

			base.WritePacketData (protocol, buffer, pf);
		}

		#endregion
	}
}
