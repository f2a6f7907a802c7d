using System;

namespace BranoVex.Network.Packets.Attributes {

	/// <summary>
	/// Names the id a received packet class is registered under ([Packet(IncomePackets.X)]).
	/// Registration itself is EatMePacketFactory's; nothing reads this attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class PacketAttribute : Attribute {

		public readonly IncomePackets Id;

		public PacketAttribute(IncomePackets id) {
			Id = id;
		}
	}
}
