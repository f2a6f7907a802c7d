/*
 * XORs a buffer in place, from its position to its limit, with a repeating key; XOR undoes itself,
 * so encrypt and decrypt are the same call.
 */
using System;

namespace BranoVex.Network.Crypto {
	
	public class XorStreamCryptor : StreamCryptor {
		
		private readonly byte[] xorKey;
		private readonly int mod;

		public XorStreamCryptor(byte[] xorKey) {
			this.xorKey = xorKey;
			// The mask works as a modulo only for power-of-two key lengths: a length of 8 gives
			// mask 7 and indexes 0..7.
			mod = xorKey.Length - 1;
		}
		
		public void decrypt(Buffer.ByteBuffer buf) {
			Xor(buf);
		}

		public void encrypt(Buffer.ByteBuffer buf) {
			Xor(buf);
		}

		private void Xor(Buffer.ByteBuffer buf) {
			var readBuf = buf.slice();
			var writeBuf = buf.slice();
			int keyPos = 0;
			while(readBuf.hasRemaining()) {
				writeBuf.put((byte) (readBuf.get() ^ xorKey[keyPos++ & mod]));
			}
		}
		
	} 
	
}
