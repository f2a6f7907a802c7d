/*
 * Answers a request to claim a challenge reward with the template id, a response code and a list
 * of reward records. On read, each reward is a length-prefixed nested FishBowlOpenReward built by
 * the packet factory. On write, each reward gets its packet id set and is then written through
 * WriteNestedPacketBody.
 */
using System;

namespace Calleza.Packets
{
	public class SM_CHALLENGE_CLAIM_RESPONSE : MSPacket
	{
		public short templateId;
		public Calleza.Enums.ChallengeClaimResponse response;
		public FishBowlOpenReward[] rewards;

		public SM_CHALLENGE_CLAIM_RESPONSE()
		{
		}

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			templateId = protocol.ReadShort(buffer);
			response = (Calleza.Enums.ChallengeClaimResponse)protocol.ReadEnum(buffer, typeof(Calleza.Enums.ChallengeClaimResponse));
			rewards = new FishBowlOpenReward[(int)buffer.getShort()];
			for (int i = 0; i < rewards.Length; i++)
			{
				int packetLength = protocol.ReadShort(buffer);
				int originalPosition = buffer.Position;
				rewards[i] = (FishBowlOpenReward)pf.CreatePacket(buffer, null);
				// Repositions to the start of the nested body plus its stated length, so the next
				// reward is read from the right place whether the nested reader stopped short or
				// ran past.
				buffer.position(originalPosition + packetLength);
			}
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteShort(buffer, templateId);
			protocol.WriteByte(buffer, (byte)response);
			protocol.WriteShort(buffer, rewards.Length);
			for (int i = 0; i < rewards.Length; i++)
			{
				// A length slot, filled in once the nested body is written.
				protocol.WriteShort(buffer, 0);
				rewards[i].SetPacketId(pf.GetPacketId(rewards[i]));
				rewards[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
