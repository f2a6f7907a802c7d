using System;
using System.Collections.Generic;
using BranoVex.Network.Buffer;
using BranoVex.Network.Crypto;
using BranoVex.Util;

namespace BranoVex.Network.Packets {
	public class APacketFactory : IPacketFactory {

		public IProtocol protocol;

		// Dictionary from PacketId To PacketType
		protected readonly Dictionary<PacketId, Type> packetsTypeMap = new Dictionary<PacketId, Type>();
		// Dictionary from packet type to PacketId
		private readonly Dictionary<Type, PacketId> packetIdsMap = new Dictionary<Type, PacketId>();

		/// <summary>
		/// The id is read first. An unknown id is logged and returns null, leaving the buffer just
		/// past the id.
		/// </summary>
		public Packet CreatePacket(ByteBuffer readBuffer, CryptContext cryptContext = null) {
			PacketId packetId = new PacketId(protocol.ReadPacketId(readBuffer));
			
			if(!packetsTypeMap.ContainsKey(packetId)) {
				Debug.LogError("[PacketFactoryImpl] Packet " + packetId + " not found");
				return null;
			}
			
			Type type = packetsTypeMap[packetId];
			// Every registered type needs a public parameterless constructor.
			Packet packet = (Packet) Activator.CreateInstance(type);
			
			//Check if Packet we are about to read (decypher) is a Encrypted Packet and we also have a CryptContext set up.
			//If both conditions are true, then we should decrypt the packet data before reading it.
			if (cryptContext != null && packet is EncryptedPacket) {
				cryptContext.decryptPacket(readBuffer);
			}
			
			packet.SetPacketId(packetId);
			packet.ReadPacket(protocol, readBuffer, this);
			return packet;
		}

		public PacketId GetPacketId(Packet packet) {
			// Throws KeyNotFoundException for a type that was never registered.
			return packetIdsMap[packet.GetType()];
		}
		
		protected internal void RegisterPacket<T>(int id) where T : Packet {
			PacketId packetIndex = new PacketId(id);
			// On a duplicate id the first registration is kept. A type registered under two ids
			// maps back to the later one.
			if(packetsTypeMap.ContainsKey(packetIndex)) {
				Debug.LogError("[PacketFactoryImpl] Registered Packet" + packetIndex + " twice!");
				return;
			}
			
			System.Type type = typeof(T);
			packetsTypeMap[packetIndex] = type;
			packetIdsMap[type] = packetIndex;
		}


	}
}
