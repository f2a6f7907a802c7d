/*
 * Sends the limits for creating a clan: minimum and maximum name and description lengths, a cost,
 * and flags for whether open, closed and private clans are allowed. Five shorts and then three
 * bools are read and written in one fixed order, followed by the MSPacket base fields.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_CREATION_SETTINGS : MSPacket
	{
		public short nameLengthMin;
		public short nameLengthMax;
		public short descriptionLengthMin;
		public short descriptionLengthMax;
		/// <summary>
		/// Cost is a short, so a value above 32767 does not fit this field.
		/// </summary>
		public short cost;
		public bool openClansEnabled;
		public bool closedClansEnabled;
		public bool privateClansEnabled;
		

		public SM_CLAN_CREATION_SETTINGS()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			nameLengthMin = protocol.ReadShort(buffer);
			nameLengthMax = protocol.ReadShort(buffer);
			descriptionLengthMin = protocol.ReadShort(buffer);
			descriptionLengthMax = protocol.ReadShort(buffer);
			cost = protocol.ReadShort(buffer);
			// The three flags are independent, and nothing here requires at least one of them to
			// be true.
			openClansEnabled = protocol.ReadBool(buffer);
			closedClansEnabled = protocol.ReadBool(buffer);
			privateClansEnabled = protocol.ReadBool(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, nameLengthMin);
			protocol.WriteShort(buffer, nameLengthMax);
			protocol.WriteShort(buffer, descriptionLengthMin);
			protocol.WriteShort(buffer, descriptionLengthMax);
			protocol.WriteShort(buffer, cost);
			protocol.WriteBool(buffer, openClansEnabled);
			protocol.WriteBool(buffer, closedClansEnabled);
			protocol.WriteBool(buffer, privateClansEnabled);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
