using System;
using BranoVex.Network.Buffer;

namespace BranoVex.Network {

	/// <summary>
	/// How values go on the wire: the packets read and write every field through it.
	/// DefaultProtocol is the one implementation.
	/// </summary>
	public interface IProtocol {

		int ReadPacketId(ByteBuffer byteBuffer);
		void WritePacketId(ByteBuffer byteBuffer, int value);

		bool ReadBool(ByteBuffer byteBuffer);
		void WriteBool(ByteBuffer byteBuffer, bool value);
		byte ReadByte(ByteBuffer byteBuffer);
		void WriteByte(ByteBuffer byteBuffer, int value);
		sbyte ReadSByte(ByteBuffer buf);
		void WriteSByte(ByteBuffer buf, sbyte value);
		short ReadShort(ByteBuffer byteBuffer);
		void WriteShort(ByteBuffer byteBuffer, int value);
		int ReadInt(ByteBuffer byteBuffer);
		void WriteInt(ByteBuffer byteBuffer, int value);
		long ReadLong(ByteBuffer byteBuffer);
		void WriteLong(ByteBuffer byteBuffer, long value);
		float ReadFloat(ByteBuffer byteBuffer);
		void WriteFloat(ByteBuffer byteBuffer, float value);
		String ReadString(ByteBuffer buf);
		void WriteString(ByteBuffer buf, String value);
		Enum ReadEnum(ByteBuffer buf, Type enumType);
	}
}
