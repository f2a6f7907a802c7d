/*
 * Carries one player's status: three platform id strings, a long player id and an online flag,
 * then a nested player-stats packet framed by a short size. After the nested packet is built,
 * reading jumps to the frame's declared end. Because the writer uses stats unconditionally, stats
 * must be non-null when writing.
 */
using System;


namespace Calleza.Packets
{
	public class PlayerStatusPD : MSPacket
	{
		#region members

		public string facebookId;
		public string googlePlayId;
		public string gameCenterId;
		public long playerId;
		public bool online;

		public EatMePlayerStatsPD stats;

		#endregion
		//--------------------------------------------------------------------------
		#region public

		public PlayerStatusPD()
		{
		}

		#endregion
		//--------------------------------------------------------------------------
		#region protected

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			facebookId = protocol.ReadString(buffer);
			googlePlayId = protocol.ReadString(buffer);
			gameCenterId = protocol.ReadString(buffer);
			playerId = protocol.ReadLong(buffer);
			online = protocol.ReadBool(buffer);

			int payloadSize = protocol.ReadShort(buffer);
			int position = buffer.Position;
			// The cast throws if the factory yields some other packet type; a null result passes
			// through as a null stats field.
			stats = (EatMePlayerStatsPD)pf.CreatePacket(buffer, null);
			// For example, a size of 50 read with the buffer at 200 leaves the buffer at 250 for
			// the base fields.
			buffer.position(position + payloadSize);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteString(buffer, facebookId);
			protocol.WriteString(buffer, googlePlayId);
			protocol.WriteString(buffer, gameCenterId);
			protocol.WriteLong(buffer, playerId);
			protocol.WriteBool(buffer, online);

			//reserve space for the packet size
			protocol.WriteShort(buffer, 0);

			stats.SetPacketId(pf.GetPacketId(stats));
			stats.WriteNestedPacketBody(protocol, buffer, pf);

			base.WritePacketData(protocol, buffer, pf);
		}

		#endregion
	}
}
