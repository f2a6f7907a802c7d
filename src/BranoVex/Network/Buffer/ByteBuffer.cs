using System;
using System.Buffers.Binary;

namespace BranoVex.Network.Buffer {

	/// <summary>
	/// A byte buffer after java.nio.ByteBuffer, as the packets read and write it: a fixed capacity,
	/// a position where the next get/put happens and a limit past which nothing is read or written.
	/// Multi-byte values are big-endian (network order, the default of a Java server's buffers).
	/// A slice shares the backing array, so writes through it show in the buffer it came from.
	/// </summary>
	public class ByteBuffer {

		private readonly byte[] hb;
		// Index in hb of this buffer's element 0 (non-zero for slices).
		private readonly int offset;
		private readonly int capacity;
		private int pos;
		private int lim;

		private ByteBuffer(byte[] hb, int offset, int capacity) {
			this.hb = hb;
			this.offset = offset;
			this.capacity = capacity;
			lim = capacity;
		}

		/// <summary>
		/// A new buffer of the given capacity: position 0, limit at the capacity, all bytes zero.
		/// </summary>
		public static ByteBuffer allocate(int capacity) {
			return new ByteBuffer(new byte[capacity], 0, capacity);
		}

		#region position, limit, capacity

		public int Position {
			get { return pos; }
		}

		public int Limit {
			get { return lim; }
		}

		public int Capacity {
			get { return capacity; }
		}

		public ByteBuffer position(int newPosition) {
			if(newPosition > lim || newPosition < 0) {
				throw new ArgumentException("Position " + newPosition + " outside 0.." + lim);
			}
			pos = newPosition;
			return this;
		}

		/// <summary>
		/// Sets the limit; a position past the new limit is moved back to it.
		/// </summary>
		public ByteBuffer limit(int newLimit) {
			if(newLimit > capacity || newLimit < 0) {
				throw new ArgumentException("Limit " + newLimit + " outside 0.." + capacity);
			}
			lim = newLimit;
			if(pos > lim) {
				pos = lim;
			}
			return this;
		}

		public int remaining() {
			return lim - pos;
		}

		public bool hasRemaining() {
			return pos < lim;
		}

		/// <summary>
		/// Position 0, limit at the capacity. The bytes stay as they are.
		/// </summary>
		public ByteBuffer clear() {
			pos = 0;
			lim = capacity;
			return this;
		}

		/// <summary>
		/// A buffer over this one's remaining bytes, sharing the backing array: its position is 0,
		/// its limit and capacity this buffer's remaining().
		/// </summary>
		public ByteBuffer slice() {
			return new ByteBuffer(hb, offset + pos, remaining());
		}

		/// <summary>
		/// Moves the unread bytes (position to limit) to the start, so a reader keeps them and
		/// more can be received after them: position 0, limit the number of bytes kept.
		/// </summary>
		public ByteBuffer compactForReading() {
			int n = remaining();
			Array.Copy(hb, offset + pos, hb, offset, n);
			pos = 0;
			lim = n;
			return this;
		}

		/// <summary>
		/// The backing array itself (a socket receives into it directly).
		/// </summary>
		public byte[] array() {
			return hb;
		}

		#endregion

		#region get / put

		// Index in hb of the next n bytes to read or write; advances the position.
		private int NextGetIndex(int n) {
			if(lim - pos < n) {
				throw new InvalidOperationException("Buffer underflow: " + n + " bytes wanted, " + remaining() + " left in " + this);
			}
			int i = offset + pos;
			pos += n;
			return i;
		}

		private int NextPutIndex(int n) {
			if(lim - pos < n) {
				throw new InvalidOperationException("Buffer overflow: " + n + " bytes to put, " + remaining() + " left in " + this);
			}
			int i = offset + pos;
			pos += n;
			return i;
		}

		public byte get() {
			return hb[NextGetIndex(1)];
		}

		/// <summary>
		/// Reads length bytes into dst from dst[dstOffset] on.
		/// </summary>
		public ByteBuffer get(byte[] dst, int dstOffset, int length) {
			Array.Copy(hb, NextGetIndex(length), dst, dstOffset, length);
			return this;
		}

		public ByteBuffer put(byte b) {
			hb[NextPutIndex(1)] = b;
			return this;
		}

		public ByteBuffer put(byte[] src) {
			Array.Copy(src, 0, hb, NextPutIndex(src.Length), src.Length);
			return this;
		}

		public short getShort() {
			return BinaryPrimitives.ReadInt16BigEndian(new ReadOnlySpan<byte>(hb, NextGetIndex(2), 2));
		}

		public ByteBuffer putShort(short value) {
			BinaryPrimitives.WriteInt16BigEndian(new Span<byte>(hb, NextPutIndex(2), 2), value);
			return this;
		}

		public char getChar() {
			return (char)BinaryPrimitives.ReadUInt16BigEndian(new ReadOnlySpan<byte>(hb, NextGetIndex(2), 2));
		}

		public ByteBuffer putChar(char value) {
			BinaryPrimitives.WriteUInt16BigEndian(new Span<byte>(hb, NextPutIndex(2), 2), value);
			return this;
		}

		public int getInt() {
			return BinaryPrimitives.ReadInt32BigEndian(new ReadOnlySpan<byte>(hb, NextGetIndex(4), 4));
		}

		public ByteBuffer putInt(int value) {
			BinaryPrimitives.WriteInt32BigEndian(new Span<byte>(hb, NextPutIndex(4), 4), value);
			return this;
		}

		public long getLong() {
			return BinaryPrimitives.ReadInt64BigEndian(new ReadOnlySpan<byte>(hb, NextGetIndex(8), 8));
		}

		public ByteBuffer putLong(long value) {
			BinaryPrimitives.WriteInt64BigEndian(new Span<byte>(hb, NextPutIndex(8), 8), value);
			return this;
		}

		public float getFloat() {
			return BinaryPrimitives.ReadSingleBigEndian(new ReadOnlySpan<byte>(hb, NextGetIndex(4), 4));
		}

		public ByteBuffer putFloat(float value) {
			BinaryPrimitives.WriteSingleBigEndian(new Span<byte>(hb, NextPutIndex(4), 4), value);
			return this;
		}

		public double getDouble() {
			return BinaryPrimitives.ReadDoubleBigEndian(new ReadOnlySpan<byte>(hb, NextGetIndex(8), 8));
		}

		public ByteBuffer putDouble(double value) {
			BinaryPrimitives.WriteDoubleBigEndian(new Span<byte>(hb, NextPutIndex(8), 8), value);
			return this;
		}

		#endregion

		public override string ToString() {
			return "ByteBuffer[pos=" + pos + " lim=" + lim + " cap=" + capacity + "]";
		}
	}
}
