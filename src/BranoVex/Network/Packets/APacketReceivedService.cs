/*
 * Turns raw socket bytes into packets and dispatches them to reflected listener methods.
 * HandleReceivedPacket splits the read buffer into frames, and ParsePacket decrypts, decompresses
 * and builds each packet. Subclasses decide through HandleIncomingPacket when a packet runs.
 * Listeners are keyed by their single parameter's type, and a partial frame waits in the
 * ReadStateObject until more bytes arrive.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MilaDex.BranoVex.Network;
using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.Network.Buffer;
using Calleza.Packets;
using UnityEngine;
using Debug = BranoVex.Util.Debug;

namespace BranoVex.Network.Packets {
	
	public abstract class APacketReceivedService : PacketReceivedService {

		/// <summary>
		/// A single receive method can listen to multiple packets.
		/// </summary>
		/// <param name="objectInstance"></param>
		public abstract void RegisterPacketListeners(object objectInstance);
		/// <summary>
		/// Invoked inside parse packets. Eg. if you receive a BatchedPacket, break it up into
		/// individual packets before calling handle.
		/// </summary>
		/// <param name='packet'>
		/// Packet.
		/// </param>
		protected abstract void HandleIncomingPacket(Packet packet);
		public long PacketsReceived { get; private set; }
		public abstract void ExecuteReceivedPacketTask();

		protected IPacketFactory packetFactory;
		protected readonly Dictionary<Type, List<PacketListenerMethod>> packetListeners = new Dictionary<Type, List<PacketListenerMethod>>();
		protected int methodHandlersCount;

		/// <summary>
		/// Subclasses check this before executing queued packets; AllPacketReceiverIsReady sets it,
		/// and nothing here clears it.
		/// </summary>
		protected bool IsAllHandlerReadyForExecutePacket = false;

		protected APacketReceivedService(IPacketFactory packetFactory) {
			this.packetFactory = packetFactory;
		}

		/// <summary>
		/// Ready to execute packet.
		/// </summary>
		public virtual void AllPacketReceiverIsReady() {
			IsAllHandlerReadyForExecutePacket = true;
		}

		/// <summary>
		/// GED Event
		/// </summary>
		/// <param name="updateEvent"></param>
		[EventListener]
		protected void OnUpdate(UnityUpdateEvent updateEvent) {
			ExecuteReceivedPacketTask();
		}
		
		/// <summary>
		/// Handles the received packet.
		/// </summary>
		/// <param name="readStateObject">Read state object.</param>
		/// <param name="socketContext">Inflator used for decompression.</param>
		public void HandleReceivedPacket(ReadStateObject readStateObject, SocketContext socketContext) {
			ByteBuffer readBuffer = readStateObject.ReadBuffer;
			if(readStateObject.ReadState == ReadState.Start) {
				// With fewer than two bytes the length prefix can't be read yet, so the state
				// stays Start and the next read retries.
				if(readBuffer.remaining() < 2) {
					return;
				}
				
				if(Application.platform == RuntimePlatform.WebGLPlayer || WebSocketWrapper.Instance.EnableWebSocket)
				{
					// No length prefix is read here; all remaining bytes are treated as one
					// packet.
					readStateObject.ReadingPacketSize = readBuffer.remaining();
				}
				else
				{
					// The prefix counts its own two bytes, so a prefix of 6 leaves a 4-byte body.
					readStateObject.ReadingPacketSize = readBuffer.getShort() - 2;
				}
			}

			if(readBuffer.remaining() < readStateObject.ReadingPacketSize) {
				// The size stays in ReadingPacketSize, so the next call skips the prefix and waits
				// for the whole body.
				readStateObject.ReadState = ReadState.Continue;
			} else {

				ParsePacket(readBuffer, readStateObject.ReadingPacketSize, socketContext);
				CleanupBuffer(readBuffer);
				readStateObject.ReadState = ReadState.Start;
				if(readBuffer.hasRemaining()) {
					// Several frames in one read are handled by recursing until the buffer is
					// empty or holds only a partial frame. For example, 10 bytes with prefix 6
					// parse a 4-byte body and recurse on the 4 bytes left.
					HandleReceivedPacket(readStateObject, socketContext);
				}
			}
		}

		protected void RegisterPacketListenerMethod(object packetHandlerInstance, MethodInfo method, Type type) {

			ParameterInfo[] parameters = method.GetParameters();
			
			// Methods without exactly one parameter are logged and skipped; registering the same
			// instance twice adds its methods twice.
			if(parameters.Length == 1) {
				Type parameterType = parameters[0].ParameterType;
					List<PacketListenerMethod> methodHandlersList;
					if(packetListeners.ContainsKey(parameterType)) {
						methodHandlersList = packetListeners[parameterType];
					} else {
						methodHandlersList = packetListeners[parameterType] = new List<PacketListenerMethod>();
					}
					
					methodHandlersList.Add(new PacketListenerMethod(packetHandlerInstance, method));
					methodHandlersCount++;
			} else {
				Debug.LogError(String.Format("PacketListener Method: {0}#{1} Does not have 1 parameter!" , type.FullName, method.Name));
			}
		}

		public void UnregisterPacketListeners(object objectInstance) {
			foreach(List<PacketListenerMethod> packetListenerMethodList in packetListeners.Values) {
				packetListenerMethodList.RemoveAll(p => p.PacketListenerInstance == objectInstance);
			}
		}

		protected void ExecutePacket(Packet packet) {

			if(packet == null) {
				return;
			}
			
			Type packetType = packet.GetType();
				
			// Lookup is by exact runtime type, so a listener that takes a base packet type never
			// receives subclasses.
			if(packetListeners.ContainsKey(packetType)) {
				foreach( PacketListenerMethod method in packetListeners[packetType] ) {
                    try
                    {
						method.Invoke(packet);

                    } catch (Exception e)
                    {
                        Debug.LogError("An error occured executing packet: " + packetType.FullName + " exception : " + e);
                    }					
                }
			} else {

                if (packetType == packet.GetType())
	                Debug.LogWarning(string.Format("Recieved Packet {0} which has no packet handlers?!", packet.GetType().FullName));
			}
		}
		
		/// <summary>
		/// Parses packet.
		/// </summary>
		/// <param name="readBuffer">Read buffer.</param>
		/// <param name="packetSize">Packet size.</param>
		/// <param name="socketContext">Inflator used for decompression.</param>
		private void ParsePacket(ByteBuffer readBuffer, int packetSize, SocketContext socketContext) {
			// The slice starts at the current position and is capped at the frame size, so
			// decrypting, decompressing and reading can't spill into the next frame.
			ByteBuffer newBuf = readBuffer.slice().limit(packetSize);
			Server.CryptContext.decrypt(newBuf);
			newBuf = socketContext.Compressor.decompress(newBuf);
			Packet packet = packetFactory.CreatePacket(newBuf, Server.CryptContext);
			if(packet != null) {
				
				if(newBuf.hasRemaining()) {
					Debug.LogError("Packet not fully read!: " + newBuf);
				}
				
				PacketsReceived++;
				if (packet is SM_STREAM_COMPRESSION_ENABLED) {
					// This packet only switches decompression on for later frames and is never
					// passed to listeners.
					socketContext.Compressor.enable();
				} else {
					HandleIncomingPacket(packet);
				}
			}

			// The original buffer advances by the frame size even when no packet was created, so
			// an unknown id is skipped rather than reparsed.
			readBuffer.position(readBuffer.Position + packetSize);
		}

		/// <summary>
		/// Clean out the packet buffer.
		/// </summary>
		/// <param name="readBuffer"></param>
		private void CleanupBuffer(ByteBuffer readBuffer) {
			// Unread bytes are compacted for the next read; otherwise position and limit go to 0,
			// so the buffer reads as empty.
			if(readBuffer.hasRemaining()) {
				readBuffer.compactForReading();
			} else {
				readBuffer.clear();
				readBuffer.limit(0);
			}
		}

		/// <summary>
		/// Pairs a listener object with one reflected method; exceptions from that method surface
		/// wrapped in TargetInvocationException.
		/// </summary>
		protected class PacketListenerMethod {

			internal readonly object PacketListenerInstance;
			private readonly MethodInfo packetListenerMethod;

			public PacketListenerMethod(object packetListenerInstance, MethodInfo packetListenerMethod) {
				PacketListenerInstance = packetListenerInstance;
				this.packetListenerMethod = packetListenerMethod;
			}

			internal void Invoke(params object[] parameters) {
				packetListenerMethod.Invoke(PacketListenerInstance, parameters);
			}



			public override string ToString() {
			    try {
			        return PacketListenerInstance.GetType().FullName + "." + packetListenerMethod.Name;
			    } catch (Exception) {
			        // ignored
			    }
			    return string.Empty;
			}
		}
	}
}
