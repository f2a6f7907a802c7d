/*
 * Replies to a challenge start request with the template id and a response code. The code is read
 * as an enum but written as a one-byte cast, so its value must fit in a byte to round-trip.
 */
using System;

namespace Calleza.Packets
{
	public class SM_CHALLENGE_START_RESPONSE : MSPacket
	{
		public short templateId;
		public Calleza.Enums.ChallengeStartResponse response;

		public SM_CHALLENGE_START_RESPONSE()
		{
		}

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			templateId = protocol.ReadShort(buffer);
			response = (Calleza.Enums.ChallengeStartResponse)protocol.ReadEnum(buffer, typeof(Calleza.Enums.ChallengeStartResponse));
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteShort(buffer, templateId);
			protocol.WriteByte(buffer, (byte)response);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
