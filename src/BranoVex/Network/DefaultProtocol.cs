/*
 * Encodes and decodes primitive values on a ByteBuffer, with packet ids sized by the PacketIdType
 * chosen at construction: 1, 2 or 4 bytes. Booleans are one byte, 1 or 0. Strings and byte arrays
 * carry a short length prefix, and enums are read from a single byte. Each Read method mirrors its
 * Write counterpart, so both ends must use the same id type and the same field order.
 */
using System;
using System.Text;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Util;

namespace BranoVex.Network {
	
	public class DefaultProtocol : IProtocol {

		private static readonly byte TRUE = 1;
		private static readonly byte FALSE = 0;

		private readonly PacketIdType IdType;

		public DefaultProtocol(PacketIdType IdType) {
			this.IdType = IdType;
		}

		public int ReadPacketId(ByteBuffer byteBuffer) {
			switch(IdType) {
				case PacketIdType.BYTE:
					return byteBuffer.get();
				case PacketIdType.SHORT:
					// The cast to UInt16 reads ids as 0..65535, so the wire bytes 0xFFFF give
					// 65535 rather than -1.
					return (UInt16)byteBuffer.getShort();
				case PacketIdType.INT:
					return byteBuffer.getInt();
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		public void WritePacketId(ByteBuffer byteBuffer, int value) {
			switch(IdType) {
				case PacketIdType.BYTE:
					WriteByte(byteBuffer, value);
					break;
				case PacketIdType.SHORT:
					WriteShort(byteBuffer, value);
					break;
				case PacketIdType.INT:
					WriteInt(byteBuffer, value);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		public int GetPacketIdLenght() {
			switch(IdType) {
				case PacketIdType.BYTE:
					return 1;
				case PacketIdType.SHORT:
					return 2;
				case PacketIdType.INT:
					return 4;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		public bool ReadBool(ByteBuffer byteBuffer) {
			// Only the byte 1 reads as true; any other value, not just 0, reads as false.
			return byteBuffer.get() == TRUE;
		}

		public void WriteBool(ByteBuffer byteBuffer, bool value) {
			byteBuffer.put(value ? TRUE : FALSE);
		}

		public byte ReadByte(ByteBuffer byteBuffer) {
			return byteBuffer.get();
		}

		public void WriteByte(ByteBuffer byteBuffer, int value) {
			// Keeps the low 8 bits, so 300 is written as 44.
			byteBuffer.put((byte)value);
		}

		public short ReadShort(ByteBuffer byteBuffer) {
			return byteBuffer.getShort();
		}

		public void WriteShort(ByteBuffer byteBuffer, int value) {
			// Keeps the low 16 bits, so 70000 is written as 4464.
			byteBuffer.putShort((short)value);
		}

		public int ReadInt(ByteBuffer byteBuffer) {
			return byteBuffer.getInt();
		}

		public void WriteInt(ByteBuffer byteBuffer, int value) {
			byteBuffer.putInt(value);
		}

		public long ReadLong(ByteBuffer byteBuffer) {
			return byteBuffer.getLong();
		}

		public void WriteLong(ByteBuffer byteBuffer, long value) {
			byteBuffer.putLong(value);
		}

		public float ReadFloat(ByteBuffer byteBuffer) {
			return byteBuffer.getFloat();
		}

		public void WriteFloat(ByteBuffer byteBuffer, float value) {
			byteBuffer.putFloat(value);
		}

		public double ReadDouble(ByteBuffer byteBuffer) {
			return byteBuffer.getDouble();
		}

		public void WriteDouble(ByteBuffer byteBuffer, double value) {
			byteBuffer.putDouble(value);
		}

		public String ReadString(ByteBuffer buf) {
			// The prefix counts chars, not bytes, and each char is read with getChar.
			int l = ReadShort(buf);
			StringBuilder sb = new StringBuilder(l);
			while(l-- > 0)
				sb.Append(buf.getChar());
			return sb.ToString();
		}

		public void WriteString(ByteBuffer buf, String value) {
			// Null is written as length 0, so it reads back as an empty string.
			int l = value != null ? value.Length : 0;
			WriteShort(buf, l);
			for(int i = 0; i < l; i++) {
				buf.putChar(value[i]);
			}
		}

		public byte[] ReadBytes(ByteBuffer buf) {
			short size = buf.getShort();
			byte[] bytes = new byte[size];
			buf.get(bytes, 0, bytes.Length);
			return bytes;
		}

		public void WriteBytes(ByteBuffer buf, byte[] value) {
			// Over 32767 bytes, this logs an error and writes nothing, not even the length prefix.
			if(value.Length > Int16.MaxValue) {
				Debug.LogError(String.Format("Attempted to write bytes greated than max protocol size of SHORT: {0}", Int16.MaxValue));
				return;
			}
			buf.putShort((short)value.Length);
			buf.put(value);
		}

		public Enum ReadEnum(ByteBuffer buf, Type enumType) {
			// The id is one unsigned byte, so only enum values 0..255 can be read, and an id with
			// no named member still converts without error.
			int enumId = ReadByte(buf);
			return (Enum)Enum.ToObject(enumType, enumId);
		}

		public sbyte ReadSByte(ByteBuffer buf) {
			return (sbyte)buf.get();
		}

		public void WriteSByte(ByteBuffer buf, sbyte value) {
			buf.put((byte)value);
		}

	}
	
}
