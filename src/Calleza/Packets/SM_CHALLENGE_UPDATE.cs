/*
 * Reports a challenge's progress for one template: a short template id followed by level, lives
 * used and stages finished, each a signed byte. SM_CHALLENGE_INFO derives from this class, so in
 * that packet these fields are read and written after the subclass's own fields.
 */
using System;

namespace Calleza.Packets
{
	public class SM_CHALLENGE_UPDATE : MSPacket
	{
		public short templateId;
		public sbyte lvl;
		public sbyte usedLives;
		public sbyte progress;

		public SM_CHALLENGE_UPDATE()
		{
		}

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			templateId = protocol.ReadShort(buffer);
			lvl = protocol.ReadSByte(buffer);
			usedLives = protocol.ReadSByte(buffer);
			progress = protocol.ReadSByte(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteShort(buffer, templateId);
			protocol.WriteSByte(buffer, lvl);
			protocol.WriteSByte(buffer, usedLives);
			protocol.WriteSByte(buffer, progress);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
