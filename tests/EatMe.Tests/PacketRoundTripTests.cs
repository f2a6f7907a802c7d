/*
 * Checks the packet codec by writing packets with an EatMePacketFactory set to short packet ids,
 * then reading the bytes back through the same factory. Test packets are filled by reflection.
 * Sample builds a value for each field type from a seed, and Fill walks a packet's fields.
 * WireFields finds which public fields actually change the written bytes and caches the result per
 * type. AssertEqual then compares only those fields, recursing into lists and nested packets. The
 * factory's private type map is read so that every registered packet type is covered without
 * naming any of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Calleza.Packets;
using Xunit;

namespace EatMe.Tests
{
	/// <summary>The packet layer as client and server exchange it: write a packet's body, read it back through the factory.</summary>
	public class PacketRoundTripTests
	{
		/// <summary>
		/// Built once and shared by every test; its protocol is set in NewFactory before any packet
		/// is written or read.
		/// </summary>
		static readonly EatMePacketFactory Factory = NewFactory();
		static readonly DefaultProtocol Protocol = (DefaultProtocol)Factory.protocol;

		static EatMePacketFactory NewFactory()
		{
			var factory = new EatMePacketFactory();
			factory.protocol = new DefaultProtocol(PacketIdType.SHORT);
			return factory;
		}

		static IEnumerable<Type> RegisteredTypes()
		{
			// packetsTypeMap is a non-public instance field of APacketFactory; its values are the
			// registered packet types.
			var map = (IDictionary)typeof(APacketFactory).GetField("packetsTypeMap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Factory);
			return map.Values.Cast<Type>();
		}

		static byte[] Write(Packet packet)
		{
			// The id comes from the factory's registration for the packet's type and is set before
			// the body is written.
			packet.SetPacketId(Factory.GetPacketId(packet));
			// A 65536-byte (1 << 16) scratch buffer; only the bytes up to Position are copied out.
			ByteBuffer buffer = ByteBuffer.allocate(1 << 16);
			packet.WritePacketBody(Protocol, buffer, Factory);
			byte[] bytes = new byte[buffer.Position];
			Array.Copy(buffer.array(), bytes, bytes.Length);
			return bytes;
		}

		static Packet Read(byte[] bytes)
		{
			// Sized exactly to the bytes. After put the position sits at the end, so it is rewound
			// to 0 before CreatePacket reads the id and body.
			ByteBuffer buffer = ByteBuffer.allocate(bytes.Length);
			buffer.put(bytes);
			buffer.position(0);
			return Factory.CreatePacket(buffer);
		}

		#region Sample values

		/// <summary>
		/// Seeds give distinct values: seed 3 yields int 70003, short 303, bool true (3 is odd) and
		/// char 'd'. Depth caps recursion, since arrays and lists below depth 2 come out empty, so
		/// packet types that contain themselves still end. Unhandled types return null and the
		/// field keeps its default.
		/// </summary>
		static object Sample(Type type, int seed, int depth)
		{
			if(type == typeof(bool)) return seed % 2 == 1;
			if(type == typeof(byte)) return (byte)(seed % 100 + 1);
			if(type == typeof(sbyte)) return (sbyte)-(seed % 100 + 1);
			if(type == typeof(short)) return (short)(300 + seed);
			if(type == typeof(int)) return 70000 + seed;
			if(type == typeof(long)) return 5000000000L + seed;
			if(type == typeof(float)) return 1.5f + seed;
			if(type == typeof(double)) return 2.25 + seed;
			if(type == typeof(char)) return (char)('a' + seed % 26);
			// The "é" puts a non-ASCII character in every sample string, so the string encoding is
			// exercised.
			if(type == typeof(string)) return "s" + seed + "é";
			if(type.IsEnum)
			{
				Array values = Enum.GetValues(type);
				// Picks index 1 or 2 (1 + seed % 2), clamped to the last member, so a
				// single-member enum gets index 0.
				return values.GetValue(Math.Min(1 + seed % 2, values.Length - 1));
			}
			if(type.IsArray)
			{
				// One or two elements while depth is at most 2; empty deeper down.
				Array array = Array.CreateInstance(type.GetElementType(), depth > 2 ? 0 : 1 + seed % 2);
				for(int i = 0; i < array.Length; i++) array.SetValue(Sample(type.GetElementType(), seed + i + 1, depth + 1), i);
				return array;
			}
			if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				for(int i = 0; depth <= 2 && i < 1 + seed % 2; i++) list.Add(Sample(type.GetGenericArguments()[0], seed + i + 1, depth + 1));
				return list;
			}
			// Packet itself can't be instantiated, so a Packet-typed field gets a concrete
			// SM_CHIPS_UPDATED.
			if(type == typeof(Packet)) return new SM_CHIPS_UPDATED { chips = seed };
			if(typeof(Packet).IsAssignableFrom(type) && !type.IsAbstract) return Fill((Packet)Activator.CreateInstance(type), seed, depth + 1);
			return null;
		}

		static Packet Fill(Packet packet, int seed, int depth)
		{
			return Fill(packet, seed, depth, WireFields(packet.GetType()));
		}

		static Packet Fill(Packet packet, int seed, int depth, IEnumerable<FieldInfo> fields)
		{
			foreach(FieldInfo field in fields)
			{
				// seed++ gives each field its own value, so two fields swapped on the wire would
				// fail the comparison.
				object value = Sample(field.FieldType, seed++, depth);
				if(value != null) field.SetValue(packet, value);
			}
			return packet;
		}

		static IEnumerable<FieldInfo> PublicFields(Type type)
		{
			// Readonly fields are left out because the samples are assigned with SetValue.
			return type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsInitOnly);
		}

		static readonly Dictionary<Type, FieldInfo[]> wireFields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>The public fields that go on the wire: changing one changes the bytes written (others are client-side state).</summary>
		static FieldInfo[] WireFields(Type type)
		{
			FieldInfo[] fields;
			if(!wireFields.TryGetValue(type, out fields))
			{
				// Fields get seeds from 1 upward and the packet is written once as a reference.
				// Each field is then changed to the sample for seed i + 2 and written again. For
				// field 0, an int goes from 70001 to 70002. It counts as on the wire only if the
				// bytes differ, and its old value is restored before the next field is tried.
				FieldInfo[] candidates = PublicFields(type).ToArray();
				Packet sample = Fill((Packet)Activator.CreateInstance(type), 1, 1, candidates);
				byte[] written = Write(sample);
				fields = candidates.Where((field, i) => {
					object old = field.GetValue(sample);
					field.SetValue(sample, Sample(field.FieldType, i + 2, 1));
					bool onWire = !written.SequenceEqual(Write(sample));
					field.SetValue(sample, old);
					return onWire;
				}).ToArray();
				// Cached per type, because AssertEqual and Sample reach WireFields again for every
				// nested packet.
				wireFields[type] = fields;
			}
			return fields;
		}

		#endregion

		static void AssertEqual(object expected, object actual, string path)
		{
			// Null and "" count as equal, since the protocol reads a written null string back as
			// "", as ProtocolStringsEnumsAndBoolsRoundTrip checks.
			if(expected == null || actual == null)
			{
				Assert.True(expected == actual || "".Equals(expected ?? actual), path + ": " + expected + " != " + actual);
				return;
			}
			// Types must match exactly, so a value read back as a different numeric type fails
			// here rather than in Equals.
			Assert.True(expected.GetType() == actual.GetType(), path + ": type " + expected.GetType() + " != " + actual.GetType());
			// Arrays and List<T> both implement IList, so both are compared element by element,
			// with the index added to the path, e.g. "SM_BATCHED_PACKET.packets[1].chips".
			if(expected is IList expectedList)
			{
				var actualList = (IList)actual;
				Assert.True(expectedList.Count == actualList.Count, path + ": length");
				for(int i = 0; i < expectedList.Count; i++) AssertEqual(expectedList[i], actualList[i], path + "[" + i + "]");
			}
			else if(expected is Packet)
			{
				// Nested packets are compared only on their wire fields, not on client-side state.
				foreach(FieldInfo field in WireFields(expected.GetType()))
					AssertEqual(field.GetValue(expected), field.GetValue(actual), path + "." + field.Name);
			}
			else
			{
				Assert.True(expected.Equals(actual), path + ": " + expected + " != " + actual);
			}
		}

		[Fact]
		public void EveryRegisteredPacketReadsBackAsWritten()
		{
			// Failures are collected rather than thrown, so one run lists every packet type that
			// doesn't read back as written.
			var failures = new List<string>();
			foreach(Type type in RegisteredTypes())
			{
				try
				{
					// Starts at depth 0, so nested arrays, lists and packets get samples down to
					// depth 2.
					Packet sent = Fill((Packet)Activator.CreateInstance(type), 1, 0);
					Packet received = Read(Write(sent));
					// The id read back must match the written one before any field is compared.
					Assert.Equal(Factory.GetPacketId(sent), Factory.GetPacketId(received));
					AssertEqual(sent, received, type.Name);
				}
				catch(Exception e)
				{
					failures.Add(type.Name + ": " + e.Message);
				}
			}
			Assert.True(failures.Count == 0, string.Join("\n", failures));
		}

		[Fact]
		public void BatchedPacketUnpacksEachNestedPacket()
		{
			// The filled SM_GAME_STATE in the middle makes the batch mix types, so each nested
			// packet must be read with its own id.
			var batch = new SM_BATCHED_PACKET { packets = new Packet[] { new SM_CHIPS_UPDATED { chips = 500 }, Fill(new SM_GAME_STATE(), 3, 0), new SM_CHIPS_UPDATED { chips = 7 } } };
			var received = (SM_BATCHED_PACKET)Read(Write(batch));
			Assert.Equal(3, received.packets.Length);
			Assert.Equal(500, ((SM_CHIPS_UPDATED)received.packets[0]).chips);
			AssertEqual(batch.packets[1], received.packets[1], "packets[1]");
			Assert.Equal(7, ((SM_CHIPS_UPDATED)received.packets[2]).chips);
		}

		[Fact]
		public void UnknownPacketIdIsRefusedWithoutThrowing()
		{
			// Bytes with an id the factory has no registration for; the test requires null back
			// and no exception.
			Assert.Null(Read(new byte[] { 0x7F, 0xFE, 1, 2, 3 }));
		}

		[Fact]
		public void ProtocolStringsEnumsAndBoolsRoundTrip()
		{
			ByteBuffer buffer = ByteBuffer.allocate(64);
			// A null string is written and must read back as "", just like the empty string after
			// it.
			Protocol.WriteString(buffer, null);
			Protocol.WriteString(buffer, "");
			Protocol.WriteString(buffer, "Fish ñ");
			// The enum is written as one byte and read back through ReadEnum with the target type.
			Protocol.WriteByte(buffer, (byte)Calleza.Enums.GameState.LOBBY);
			Protocol.WriteBool(buffer, true);
			Protocol.WriteBool(buffer, false);
			buffer.position(0);
			Assert.Equal("", Protocol.ReadString(buffer));
			Assert.Equal("", Protocol.ReadString(buffer));
			Assert.Equal("Fish ñ", Protocol.ReadString(buffer));
			Assert.Equal(Calleza.Enums.GameState.LOBBY, (Calleza.Enums.GameState)Protocol.ReadEnum(buffer, typeof(Calleza.Enums.GameState)));
			Assert.True(Protocol.ReadBool(buffer));
			Assert.False(Protocol.ReadBool(buffer));
		}

		[Fact]
		public void SliceAndCompactForReadingKeepTheReadersBytes()
		{
			ByteBuffer buffer = ByteBuffer.allocate(16);
			// Big-endian writes: 0x0102 lands as bytes 1, 2 and 0x03040506 as 3, 4, 5, 6.
			buffer.putShort(0x0102);
			buffer.putInt(0x03040506);
			Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6 }, buffer.array().Take(6).ToArray());
			buffer.limit(6);
			buffer.position(2);
			// The slice covers positions 2 up to the limit 6 and shares the parent's array: the 9
			// written through it shows up at index 2 of the parent.
			ByteBuffer slice = buffer.slice();
			Assert.Equal(0x03040506, slice.getInt());
			slice.position(0);
			slice.put((byte)9);
			Assert.Equal(9, buffer.array()[2]);
			// compactForReading moves the unread bytes, from position 2 to limit 6, down to index
			// 0, which leaves 4 to read. The int now starts with the 9 written through the slice,
			// giving 0x09040506.
			buffer.compactForReading();
			Assert.Equal(0, buffer.Position);
			Assert.Equal(4, buffer.remaining());
			Assert.Equal(0x09040506, buffer.getInt());
		}
	}
}
