
/*
 * Returns a player's profile as two nested packets in a row, an EMPublicPlayerInfoPD and then an
 * EatMePlayerStatsPD, each preceded by a short size slot. The reader skips to each frame's
 * declared end, so the stats frame starts right where the public info frame says it ends.
 */
namespace Calleza.Packets
{
	public class SM_PROFILE_RESPONSE : MSPacket
	{
		public EMPublicPlayerInfoPD publicInfo;
		public EatMePlayerStatsPD stats;
		
		#region public
		
		public SM_PROFILE_RESPONSE()
		{
		}
		
		#endregion
		//--------------------------------------------------------------------------
		#region protected
		
		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			int payloadSize = protocol.ReadShort(buffer);
			int position = buffer.Position;
			publicInfo = (EMPublicPlayerInfoPD)pf.CreatePacket(buffer, null);
			buffer.position(position + payloadSize);

			//EatMePlayerStats
			int payloadSize2 = protocol.ReadShort(buffer);
			int position2 = buffer.Position;
			// The cast throws if the factory builds a different packet type in this slot; both
			// fields must be non-null for writing.
			stats = (EatMePlayerStatsPD)pf.CreatePacket(buffer, null);
			buffer.position(position2 + payloadSize2);

			base.ReadPacketData (protocol, buffer, pf);
		}
		
		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteShort(buffer, 0);
			publicInfo.SetPacketId(pf.GetPacketId(publicInfo));
			publicInfo.WriteNestedPacketBody(protocol, buffer, pf);

			//EatMePlayerStats
			protocol.WriteShort(buffer, 0);
			stats.SetPacketId(pf.GetPacketId(stats));
			stats.WriteNestedPacketBody(protocol, buffer, pf);

			base.WritePacketData (protocol, buffer, pf);
		}
		
		#endregion
	}
}
