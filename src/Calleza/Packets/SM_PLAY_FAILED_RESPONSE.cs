/*
 * Carries one reason enum for a failed play request, followed by the MSPacket base data. The
 * reason is written as a single byte and read back through ReadEnum.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;
using Calleza.Enums;

namespace Calleza.Packets
{
	public class SM_PLAY_FAILED_RESPONSE : MSPacket
	{
		public PlayFailedReason reason;

		public SM_PLAY_FAILED_RESPONSE ()
		{
		}

		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			reason = (PlayFailedReason)protocol.ReadEnum (buffer, typeof(PlayFailedReason));
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// The cast keeps only the low byte, so PlayFailedReason values must lie between 0 and
			// 255 to read back unchanged.
			protocol.WriteByte (buffer, (byte)reason);
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
