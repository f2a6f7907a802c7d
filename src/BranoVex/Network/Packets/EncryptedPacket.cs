namespace BranoVex.Network.Packets {

	/// <summary>
	/// Marks a packet whose body comes encrypted: the factory decrypts it (CryptContext.decryptPacket)
	/// before reading it.
	/// </summary>
	public interface EncryptedPacket {
	}
}
