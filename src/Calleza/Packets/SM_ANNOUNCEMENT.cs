/*
 * Server announcement carrying message, style, a nested link packet and title. The link is a
 * separate packet type, built by the packet factory from a length-prefixed block.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
	/// <summary>
	/// Nested link data: a type string followed by a short-counted array of parameter strings.
	/// </summary>
	public class AnnouncementLinkInfoPD : Packet
	{
		public string type;
		public string[] parameters;

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			type = protocol.ReadString(buffer);
			parameters = new string[buffer.getShort()];
			for (int i = 0; i < parameters.Length; i++)
			{
				parameters[i] = protocol.ReadString(buffer);
			}
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteString(buffer, type);
			protocol.WriteShort(buffer, parameters.Length);
			for (int i = 0; i < parameters.Length; i++)
			{
				protocol.WriteString(buffer, parameters[i]);
			}
		}
	}

	public class SM_ANNOUNCEMENT : Packet
	{
		public string message;
		public string style;
		public AnnouncementLinkInfoPD link;
		public string title;

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			message = protocol.ReadString(buffer);
			style = protocol.ReadString(buffer);

			// The short gives the nested block's length. After the factory builds the link, the
			// position is set to the block start plus that length. The title is read from there
			// however many bytes the factory consumed.
			int optLength = protocol.ReadShort(buffer);
			int oldPos = buffer.Position;
			link = (AnnouncementLinkInfoPD)pf.CreatePacket(buffer, null);
			buffer.position(oldPos + optLength);

			title = protocol.ReadString(buffer);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteString(buffer, message);
			protocol.WriteString(buffer, style);

			protocol.WriteShort(buffer, 0);
			// The factory assigns the link its packet id before the nested body is written.
			link.SetPacketId(pf.GetPacketId(link));
			link.WriteNestedPacketBody(protocol, buffer, pf);

			protocol.WriteString(buffer, title);
		}
	}
}
