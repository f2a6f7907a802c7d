
/*
 * Describes daily reward state: two signed-byte counters, a count-prefixed list of
 * FishBowlTemplate packets each framed by a short size, and a long reset timestamp written after
 * the list.
 */
namespace Calleza.Packets
{
	public class SM_DAILY_REWARD_INFO : MSPacket
	{
		public sbyte loginDays;
		public sbyte mayClaimDay;
		public FishBowlTemplate[] rewards;
		public long resetTimestampUtc;

		public SM_DAILY_REWARD_INFO()
		{
		}

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			loginDays = protocol.ReadSByte(buffer);
			mayClaimDay = protocol.ReadSByte(buffer);
			rewards = new FishBowlTemplate[buffer.getShort()];
			for(int i = 0; i < rewards.Length; ++i)
			{
				int payloadSize = protocol.ReadShort(buffer);
				int position = buffer.Position;
				rewards[i] = (FishBowlTemplate)pf.CreatePacket(buffer, null);
				// Jumping to the frame's end after each template keeps the next frame, and finally
				// resetTimestampUtc, aligned even if a template reads fewer bytes than declared.
				buffer.position(position + payloadSize);
			}
			resetTimestampUtc = protocol.ReadLong(buffer);

			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, loginDays);
			protocol.WriteSByte(buffer, mayClaimDay);
			// rewards must be non-null; an empty array writes a count of 0 and goes straight to
			// the timestamp.
			protocol.WriteShort(buffer, rewards.Length);
			for(int i = 0; i < rewards.Length; ++i)
			{
				protocol.WriteShort(buffer, 0);
				rewards[i].SetPacketId(pf.GetPacketId(rewards[i]));
				rewards[i].WriteNestedPacketBody(protocol, buffer, pf);

			}
			protocol.WriteLong(buffer, resetTimestampUtc);

			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
