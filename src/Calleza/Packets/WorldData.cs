/*
 * Holds world settings sent over the network as one packet. ReadPacketData fills the thirteen
 * fields from the buffer through the protocol, and WritePacketData writes the same fields in the
 * same order. Each method then hands off to the base class, which handles whatever data comes
 * after these fields. The order of calls in the two methods is the wire layout. Any field added,
 * removed or moved in one method must change the same way in the other, and each field must keep
 * its int or float type, or every later field will be read at the wrong offset.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets {
	public class WorldData : TSPacket {
		public int WorldWidthAndHeight;
		public int FramesDelay;
		public int FramesExtrapolation;
		public int FrameDuration;
		public float RequiredSizeDifferenceToEatEater;
		public float DefaultFoodRadius;
		public float DefaultSeeWeedRadius;
		public float DefaultFishEggRadius;
		public float SeaWeedAffectingRadius;
		public int SeaWeedDangerDistance;
		public int SplitFoodRequired;
		public int BigFishDangerDistance;
		public int BigFishDangerScale;

		/// <summary>
		/// Reads four ints, then five floats, then four more ints, which is the same sequence the
		/// write method produces.
		/// </summary>
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			this.WorldWidthAndHeight = protocol.ReadInt(buffer);
			this.FramesDelay = protocol.ReadInt(buffer);
			this.FramesExtrapolation = protocol.ReadInt(buffer);
			this.FrameDuration = protocol.ReadInt(buffer);
			this.RequiredSizeDifferenceToEatEater = protocol.ReadFloat(buffer);
			this.DefaultFoodRadius = protocol.ReadFloat(buffer);
			this.DefaultSeeWeedRadius = protocol.ReadFloat(buffer);
			this.DefaultFishEggRadius = protocol.ReadFloat(buffer);
			this.SeaWeedAffectingRadius = protocol.ReadFloat(buffer);
			this.SeaWeedDangerDistance = protocol.ReadInt(buffer);
			this.SplitFoodRequired = protocol.ReadInt(buffer);
			this.BigFishDangerDistance = protocol.ReadInt(buffer);
			this.BigFishDangerScale = protocol.ReadInt(buffer);
			// Base data is read last because the write method also writes it last, after these
			// fields; moving this call would misalign the stream.
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteInt(buffer, this.WorldWidthAndHeight);
			protocol.WriteInt(buffer, this.FramesDelay);
			protocol.WriteInt(buffer, this.FramesExtrapolation);
			protocol.WriteInt(buffer, this.FrameDuration);
			protocol.WriteFloat(buffer, this.RequiredSizeDifferenceToEatEater);
			protocol.WriteFloat(buffer, this.DefaultFoodRadius);
			protocol.WriteFloat(buffer, this.DefaultSeeWeedRadius);
			protocol.WriteFloat(buffer, this.DefaultFishEggRadius);
			protocol.WriteFloat(buffer, this.SeaWeedAffectingRadius);
			protocol.WriteInt(buffer, this.SeaWeedDangerDistance);
			protocol.WriteInt(buffer, this.SplitFoodRequired);
			protocol.WriteInt(buffer, this.BigFishDangerDistance);
			protocol.WriteInt(buffer, this.BigFishDangerScale);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
