/*
 * Answers a daily reward claim with a single DailyRewardClaimResult value, placed before the base
 * packet data.
 */
using Calleza.Enums;

namespace Calleza.Packets
{
	public class SM_CLAIM_DAILY_REWARD : MSPacket
	{
		#region members

		public DailyRewardClaimResult result;

		#endregion
		//--------------------------------------------------------------------------
		#region public

		public SM_CLAIM_DAILY_REWARD()
		{
		}

		#endregion
		//--------------------------------------------------------------------------
		#region protected

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			result = (DailyRewardClaimResult)protocol.ReadEnum(buffer, typeof(DailyRewardClaimResult));

			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			// The byte cast sends the result as one byte, so the enum's underlying value must fit
			// in 0 to 255 to survive the trip; the reader decodes it through ReadEnum with the
			// enum type.
			protocol.WriteByte(buffer, (byte)result);

			base.WritePacketData (protocol, buffer, pf);
		}

		#endregion
	}
}
