/*
 * Holds a read buffer and frame-parsing progress; the buffer starts at limit 0, so it reads as
 * empty until filled.
 */
using BranoVex.Network.Buffer;

namespace BranoVex.Network {
	
	public class ReadStateObject {

		public ByteBuffer ReadBuffer;
		private const int DEFAULT_LIMIT = 0;
		public ReadState ReadState;
		public int ReadingPacketSize;

		public ReadStateObject() {
			ReadState = ReadState.Start;
			ReadBuffer = ByteBuffer.allocate(ConnectionSettings.BUFFER_SIZE);
			ReadBuffer.limit(DEFAULT_LIMIT);
		}
	}
}
