
/*
 * Serializes a player profile of ten strings followed by six string lists, each list sent as a
 * short count and then that many strings. Read and write walk the fields in the same fixed order
 * with no tags, so a field moved in one method must move in the other. The base packet's data
 * comes after the last list.
 */
namespace Calleza.Packets
{
	public class PlayerPortrait : MSPacket
	{
		public string gender;
		public string mcc;
		public string mnc;
		public string carrier;
		public string age;
		public string locale;
		public string device;
		public string googleAdId;

		public string country;
		public string city;

		public string[] lifeStages;
		public string[] categories;
		public string[] interests;
		public string[] brands_strong;
		public string[] brands_medium;
		public string[] brands_weak;

		public PlayerPortrait()
		{
		}

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			gender = protocol.ReadString(buffer);
			mcc = protocol.ReadString(buffer);
			mnc = protocol.ReadString(buffer);
			carrier = protocol.ReadString(buffer);
			age = protocol.ReadString(buffer);
			locale = protocol.ReadString(buffer);
			device = protocol.ReadString(buffer);
			googleAdId = protocol.ReadString(buffer);
			country = protocol.ReadString(buffer);
			city = protocol.ReadString(buffer);

			// Each list's length comes from a raw short on the buffer. For example, a count of 3
			// allocates three slots and reads three strings, while 0 leaves an empty array rather
			// than null.
			lifeStages = new string[buffer.getShort()];
			for(int i = 0; i < lifeStages.Length; ++i)
			{
				lifeStages[i] = protocol.ReadString(buffer);
			}

			categories = new string[buffer.getShort()];
			for(int i = 0; i < categories.Length; ++i)
			{
				categories[i] = protocol.ReadString(buffer);
			}

			interests = new string[buffer.getShort()];
			for(int i = 0; i < interests.Length; ++i)
			{
				interests[i] = protocol.ReadString(buffer);
			}

			brands_strong = new string[buffer.getShort()];
			for(int i = 0; i < brands_strong.Length; ++i)
			{
				brands_strong[i] = protocol.ReadString(buffer);
			}

			brands_medium = new string[buffer.getShort()];
			for(int i = 0; i < brands_medium.Length; ++i)
			{
				brands_medium[i] = protocol.ReadString(buffer);
			}

			brands_weak = new string[buffer.getShort()];
			for(int i = 0; i < brands_weak.Length; ++i)
			{
				brands_weak[i] = protocol.ReadString(buffer);
			}

			base.ReadPacketData (protocol, buffer, pf);
		}

		/// <summary>
		/// All six arrays must be non-null before writing, even when empty, because each Length is
		/// read without a check; an empty array writes only a count of 0.
		/// </summary>
		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteString(buffer, gender);
			protocol.WriteString(buffer, mcc);
			protocol.WriteString(buffer, mnc);
			protocol.WriteString(buffer, carrier);
			protocol.WriteString(buffer, age);
			protocol.WriteString(buffer, locale);
			protocol.WriteString(buffer, device);
			protocol.WriteString(buffer, googleAdId);
			protocol.WriteString(buffer, country);
			protocol.WriteString(buffer, city);

			// The reader picks up this count with buffer.getShort just before reading lifeStages,
			// so it must come directly before the strings it counts.
			protocol.WriteShort(buffer, lifeStages.Length);
			for(int i = 0; i < lifeStages.Length; ++i)
			{
				protocol.WriteString(buffer, lifeStages[i]);
			}

			protocol.WriteShort(buffer, categories.Length);
			for(int i = 0; i < categories.Length; ++i)
			{
				protocol.WriteString(buffer, categories[i]);
			}

			protocol.WriteShort(buffer, interests.Length);
			for(int i = 0; i < interests.Length; ++i)
			{
				protocol.WriteString(buffer, interests[i]);
			}

			protocol.WriteShort(buffer, brands_strong.Length);
			for(int i = 0; i < brands_strong.Length; ++i)
			{
				protocol.WriteString(buffer, brands_strong[i]);
			}

			protocol.WriteShort(buffer, brands_medium.Length);
			for(int i = 0; i < brands_medium.Length; ++i)
			{
				protocol.WriteString(buffer, brands_medium[i]);
			}

			protocol.WriteShort(buffer, brands_weak.Length);
			for(int i = 0; i < brands_weak.Length; ++i)
			{
				protocol.WriteString(buffer, brands_weak[i]);
			}

			// Base data goes last, matching the reader, which also calls the base only after the
			// sixth list.
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
