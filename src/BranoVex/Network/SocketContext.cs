using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using BranoVex.Network.Buffer;

namespace BranoVex.Network {

	/// <summary>
	/// State that belongs to one socket's stream of incoming packets.
	/// </summary>
	public class SocketContext {

		/// <summary>
		/// Inflator used for decompression; off until the server sends SM_STREAM_COMPRESSION_ENABLED.
		/// </summary>
		public readonly StreamCompressor Compressor = new StreamCompressor();

		/// <summary>
		/// Once enabled, the server's packets are one zlib stream: each packet's bytes are the part of
		/// the stream the server flushed for it, so the inflater lives as long as the socket.
		/// </summary>
		public class StreamCompressor {

			private readonly InputFeed input = new InputFeed();
			private readonly byte[] chunk = new byte[ConnectionSettings.BUFFER_SIZE];
			private readonly MemoryStream output = new MemoryStream();
			private ZLibStream inflater;

			public void enable() {
				if(inflater == null) {
					inflater = new ZLibStream(input, CompressionMode.Decompress);
				}
			}

			/// <summary>
			/// Returns the packet's plain bytes: the same buffer while compression is off, else a new
			/// buffer holding what the packet's compressed bytes inflate to.
			/// </summary>
			public ByteBuffer decompress(ByteBuffer buf) {
				if(inflater == null) {
					return buf;
				}

				byte[] compressed = new byte[buf.remaining()];
				buf.get(compressed, 0, compressed.Length);
				input.Add(compressed);

				output.SetLength(0);
				int read;
				while((read = inflater.Read(chunk, 0, chunk.Length)) > 0) {
					output.Write(chunk, 0, read);
				}

				ByteBuffer plain = ByteBuffer.allocate((int)output.Length);
				plain.put(output.ToArray());
				plain.position(0);
				return plain;
			}
		}

		/// <summary>
		/// The inflater's source: hands out the bytes added so far and reports "nothing yet" (0)
		/// when they are used up, so the inflater waits for the next packet.
		/// </summary>
		private class InputFeed : Stream {

			private readonly Queue<byte[]> pending = new Queue<byte[]>();
			private byte[] current;
			private int currentPos;

			public void Add(byte[] bytes) {
				pending.Enqueue(bytes);
			}

			public override int Read(byte[] buffer, int offset, int count) {
				while(current == null || currentPos >= current.Length) {
					if(pending.Count == 0) {
						return 0;
					}
					current = pending.Dequeue();
					currentPos = 0;
				}
				int n = Math.Min(count, current.Length - currentPos);
				Array.Copy(current, currentPos, buffer, offset, n);
				currentPos += n;
				return n;
			}

			public override bool CanRead { get { return true; } }
			public override bool CanSeek { get { return false; } }
			public override bool CanWrite { get { return false; } }
			public override long Length { get { throw new NotSupportedException(); } }
			public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
			public override void Flush() {}
			public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
			public override void SetLength(long value) { throw new NotSupportedException(); }
			public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		}
	}
}
