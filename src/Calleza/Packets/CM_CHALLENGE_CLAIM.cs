using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	/// <summary>
	/// Client request to claim the rewards of the challenge with the given template id (answered
	/// by SM_CHALLENGE_CLAIM_RESPONSE).
	/// </summary>
	public class CM_CHALLENGE_CLAIM : MSPacket
	{
		public short templateId;

		public CM_CHALLENGE_CLAIM()
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.templateId = protocol.ReadShort(buffer);

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, this.templateId);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
