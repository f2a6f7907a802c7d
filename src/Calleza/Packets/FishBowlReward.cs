/*
 * Describes a reward kind with a short min and a short max, read and written in the order type,
 * min, max.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	/// <summary>
	/// Derives from Packet rather than MSPacket and makes no base call, so these three fields are
	/// the whole body handled here.
	/// </summary>
	public class FishBowlReward : Packet 
	{
		public FishBowlRewardType type;
		public short min;
		public short max;
		
		public FishBowlReward() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.type = (FishBowlRewardType)protocol.ReadEnum(buffer, typeof(FishBowlRewardType));
			this.min = protocol.ReadShort(buffer);
			this.max = protocol.ReadShort(buffer);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteByte(buffer, (byte)this.type);
			protocol.WriteShort(buffer, this.min);
			protocol.WriteShort(buffer, this.max);
		}
	}
}
