/*
 * Client message with an empty body: read and write leave the buffer untouched, so only the packet
 * type carries meaning.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using UnityEngine;

namespace Calleza.Packets
{
	public class CM_ENABLE_STREAM_COMPRESSION : Packet
	{
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
		}
	}
}
