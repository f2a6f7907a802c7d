using BranoVex.Network.Buffer;

namespace BranoVex.Network.Crypto {

	/// <summary>
	/// The cryptors of a connection: one for whole packets on the stream (id included), one for
	/// the bodies of EncryptedPacket packets. Either may be missing; then that step leaves the
	/// bytes as they are.
	/// </summary>
	public class CryptContext {

		private readonly StreamCryptor streamCryptor;
		private readonly StreamCryptor packetCryptor;

		public CryptContext(StreamCryptor streamCryptor = null, StreamCryptor packetCryptor = null) {
			this.streamCryptor = streamCryptor;
			this.packetCryptor = packetCryptor;
		}

		/// <summary>
		/// Decrypts a received packet (its remaining bytes).
		/// </summary>
		public void decrypt(ByteBuffer buf) {
			if(streamCryptor != null) {
				streamCryptor.decrypt(buf);
			}
		}

		/// <summary>
		/// Encrypts a packet about to be sent (its remaining bytes).
		/// </summary>
		public void encrypt(ByteBuffer buf) {
			if(streamCryptor != null) {
				streamCryptor.encrypt(buf);
			}
		}

		/// <summary>
		/// Decrypts the body of an EncryptedPacket (the bytes after its id).
		/// </summary>
		public void decryptPacket(ByteBuffer buf) {
			if(packetCryptor != null) {
				packetCryptor.decrypt(buf);
			}
		}
	}
}
