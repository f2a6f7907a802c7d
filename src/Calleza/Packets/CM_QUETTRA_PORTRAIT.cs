
/*
 * Wraps one PlayerPortrait as a nested packet. The portrait is written after a short size slot and
 * read back by jumping past its declared payload; the base fields follow it.
 */
namespace Calleza.Packets
{
	public class CM_QUETTRA_PORTRAIT : MSPacket
	{
		public PlayerPortrait portrait;

		public CM_QUETTRA_PORTRAIT()
		{
		}

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			int payloadSize = protocol.ReadShort(buffer);
			int position = buffer.Position;
			portrait = (PlayerPortrait)pf.CreatePacket(buffer, null);
			// Reading resumes at the start position plus the declared size, so any bytes the
			// portrait leaves unread are skipped.
			buffer.position(position + payloadSize);

			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteShort(buffer, 0);
			portrait.SetPacketId(pf.GetPacketId(portrait));
			portrait.WriteNestedPacketBody(protocol, buffer, pf);

			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
