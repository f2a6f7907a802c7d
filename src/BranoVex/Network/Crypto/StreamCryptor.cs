namespace BranoVex.Network.Crypto {

	/// <summary>
	/// En- or decrypts a buffer's remaining bytes in place, leaving its position where it was.
	/// XorStreamCryptor implements it.
	/// </summary>
	public interface StreamCryptor {

		void decrypt(Buffer.ByteBuffer buf);

		void encrypt(Buffer.ByteBuffer buf);
	}
}
