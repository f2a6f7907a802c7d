/*
 * Announces an evolution: an int frame id, a long owner id and an evolution value as a signed
 * byte, followed by the base packet's data.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_EATER_EVOLVED : TSPacket
	{
		public int frameId;
		
		public long ownerId;
		
		public sbyte evolution;
	
		public SM_EATER_EVOLVED ()
		{
		}

		/// <summary>
		/// The fields are read in the order WritePacketData writes them. Evolution is a signed
		/// byte, so it spans -128 to 127.
		/// </summary>
		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{

			frameId = protocol.ReadInt(buffer);
			ownerId = protocol.ReadLong(buffer);
			evolution = protocol.ReadSByte(buffer);

			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer,frameId);
			protocol.WriteLong(buffer,ownerId);
			protocol.WriteSByte(buffer,evolution);
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
