/*
 * Server message holding a referral-claim result enum followed by the chip and premium reward
 * amounts as ints, in that fixed order both ways.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using Calleza.Enums;

namespace Calleza.Packets
{
	public class SM_CLAIM_REFERRAL_REWARD_RESPONSE : Packet
	{
		public ClaimReferralRewardResult result;
		public int chipsReward;
		public int premiumReward;

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			result = (ClaimReferralRewardResult)protocol.ReadEnum(buffer, typeof(ClaimReferralRewardResult));
			chipsReward = protocol.ReadInt(buffer);
			premiumReward = protocol.ReadInt(buffer);
		}
		
		
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// The result is written as one byte, so the cast keeps only the low byte and enum
			// values above 255 would not survive.
			protocol.WriteByte(buffer, (byte)result);
			protocol.WriteInt(buffer, chipsReward);
			protocol.WriteInt(buffer, premiumReward);
		}
	}
}
