/*
 * Holds three lists of user-id strings, one per social service. Each list is sent as a count
 * followed by that many strings. Read and write walk the lists in one fixed order: Facebook, then
 * Google Play, then Game Center. Both finish by running the MSPacket base step after the lists.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_PLAYERS_STATUS : MSPacket 
	{
		public string[] facebookUserIds;
		public string[] googlePlayUserIds;
		public string[] gameCenterUserIds;
		
		public CM_PLAYERS_STATUS() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			// A zero count gives an empty array and the loop reads nothing, so the next count
			// follows directly.
			this.facebookUserIds = new string[(int)buffer.getShort()];
			for(int i = 0; i < this.facebookUserIds.Length; i++)
			{
				this.facebookUserIds[i] = protocol.ReadString(buffer);
			}
			this.googlePlayUserIds = new string[(int)buffer.getShort()];
			for(int i = 0; i < this.googlePlayUserIds.Length; i++)
			{
				this.googlePlayUserIds[i] = protocol.ReadString(buffer);
			}
			this.gameCenterUserIds = new string[(int)buffer.getShort()];
			for(int i = 0; i < this.gameCenterUserIds.Length; i++)
			{
				this.gameCenterUserIds[i] = protocol.ReadString(buffer);
			}

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			// All three arrays must be non-null here, because Length on a null array throws; use
			// an empty array to send none.
			protocol.WriteShort(buffer, this.facebookUserIds.Length);
			for(int i = 0; i < this.facebookUserIds.Length; i++)
			{
				protocol.WriteString(buffer, this.facebookUserIds[i]);
			}
			protocol.WriteShort(buffer, this.googlePlayUserIds.Length);
			for(int i = 0; i < this.googlePlayUserIds.Length; i++)
			{
				protocol.WriteString(buffer, this.googlePlayUserIds[i]);
			}
			protocol.WriteShort(buffer, this.gameCenterUserIds.Length);
			for(int i = 0; i < this.gameCenterUserIds.Length; i++)
			{
				protocol.WriteString(buffer, this.gameCenterUserIds[i]);
			}

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
