/*
 * Carries a list of ClanDataType values as a short count followed by one byte-cast enum per entry,
 * then the base class's data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using Calleza.Enums;

namespace Calleza.Packets
{
	public class CM_CLAN_DATA_SUBSCRIPTION : MSPacket 
	{
		public ClanDataType[] subscriptions;

		public CM_CLAN_DATA_SUBSCRIPTION() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// The count comes straight from buffer.getShort(); a negative value makes the array
			// allocation throw OverflowException, and zero gives an empty array with nothing read.
			subscriptions = new ClanDataType[buffer.getShort()];
			for(int i=0;i<subscriptions.Length;i++)
			{
				subscriptions[i] = (ClanDataType)protocol.ReadEnum(buffer, typeof(ClanDataType));
			}
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// subscriptions must be non-null here, or Length throws NullReferenceException.
			protocol.WriteShort(buffer, subscriptions.Length);
			for(int i=0;i<subscriptions.Length;i++)
			{
				protocol.WriteByte(buffer, (byte)subscriptions[i]);
			}
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
