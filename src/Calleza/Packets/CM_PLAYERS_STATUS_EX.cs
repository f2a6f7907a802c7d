/*
 * Extends the players-status message with one extra string naming the sender's own social service.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_PLAYERS_STATUS_EX : CM_PLAYERS_STATUS 
	{
		public string mySocialServiceName;
		
		public CM_PLAYERS_STATUS_EX() 
		{

		}

		/// <summary>
		/// The service name is read before the base call, so on the wire it comes before all three
		/// id lists; writing keeps the same order.
		/// </summary>
		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.mySocialServiceName = protocol.ReadString(buffer);

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteString(buffer, this.mySocialServiceName);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
