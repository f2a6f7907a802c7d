using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	/// <summary>
	/// Client report that an achievement was reached; the server answers with SM_ACHIEVEMENT_REWARD.
	/// </summary>
	public class CM_ACHIEVEMENT_DONE : MSPacket
	{
		public AchievementID id;

		public CM_ACHIEVEMENT_DONE()
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.id = (AchievementID)protocol.ReadEnum(buffer, typeof(AchievementID));

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			// The id takes one byte, matching the ReadEnum above.
			protocol.WriteByte(buffer, (byte)this.id);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
