using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	/// <summary>
	/// Install attribution the client reports to the server: network, campaign, ad group and
	/// creative, in that order on the wire.
	/// </summary>
	public class CM_CLIENT_CAMPAIGN_INFO : MSPacket
	{
		public string network;
		public string campaign;
		public string adgroup;
		public string creative;

		public CM_CLIENT_CAMPAIGN_INFO()
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.network = protocol.ReadString(buffer);
			this.campaign = protocol.ReadString(buffer);
			this.adgroup = protocol.ReadString(buffer);
			this.creative = protocol.ReadString(buffer);

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteString(buffer, this.network);
			protocol.WriteString(buffer, this.campaign);
			protocol.WriteString(buffer, this.adgroup);
			protocol.WriteString(buffer, this.creative);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
