/*
 * Queues parsed packets under a lock and runs them later, when a Unity update or an
 * EventForcePacketExecution arrives and the ready flag is set. Batched packets are unpacked so
 * each inner packet reaches its own listeners.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BranoVex.EventDispatcher;
using BranoVex.Network.Buffer;
using BranoVex.Network.Event;
using BranoVex.Util;
using Calleza.Packets;
using UnityEngine;

namespace BranoVex.Network.Packets {
	public class DefaultPacketReceivedService : APacketReceivedService {
		private const int MIN_LAG_MS = 1000;
		private const int MAX_LAG_MS = 4000;

		private bool isExecutionPaused = false;
		private readonly Queue<Packet> receivedPacketsQueue = new Queue<Packet>();
		private Packet packet;
		private SM_BATCHED_PACKET batchedPacket;

		public DefaultPacketReceivedService(IPacketFactory packetFactory) : base(packetFactory) {
			GlobalEventDispatcher.GED.AddEventListener(this);
		}

		[EventListener]
		public void OnForceExecutePacketsEvent(EventForcePacketExecution evnt) {
			ExecuteReceivedPacketTask();
		}

		public override void RegisterPacketListeners(object objectInstance) {
			Type type = objectInstance.GetType();
			// Scans public and non-public instance methods for PacketListener, including the
			// attribute inherited through overrides.
			MethodInfo[] methodInfos = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			foreach(MethodInfo method in methodInfos) {
				
				Attribute attrib = Attribute.GetCustomAttribute(method, typeof(PacketListener), true);
				if(attrib != null) {
					RegisterPacketListenerMethod(objectInstance, method, type);
				}
			}
		}

		protected override void HandleIncomingPacket(Packet packet) {
			lock(receivedPacketsQueue) {
				// This only enqueues; listeners run later in ExecuteReceivedPackets, not while the
				// packet is being parsed.
				receivedPacketsQueue.Enqueue(packet);
			}
		}
		
		/// <summary>
		/// Drops every queued packet except PacketForceHandledAfterDC ones, which stay in their
		/// original order.
		/// </summary>
		private void ClearReceivedPacketsQueue() {
			lock (receivedPacketsQueue) {
				var forcedPackets = new List<Packet>();
				while (receivedPacketsQueue.Count > 0) {
					var pm = receivedPacketsQueue.Dequeue();
					if (pm is PacketForceHandledAfterDC) {
						forcedPackets.Add(pm);
					}
				}
				foreach (var p in forcedPackets) {
					receivedPacketsQueue.Enqueue(p);
				}
			}
		}

		public override void ExecuteReceivedPacketTask() {
			if (!isExecutionPaused && IsAllHandlerReadyForExecutePacket) {
				ExecuteReceivedPackets();
			}
		}

		private void ExecuteReceivedPackets() {
			// The pause flag is rechecked for each packet, so pausing inside a listener stops the
			// loop before the next packet.
			while (receivedPacketsQueue.Count > 0 && !isExecutionPaused) {
				lock (receivedPacketsQueue) {
					packet = receivedPacketsQueue.Dequeue();
				}

				BeginPacketExecution(packet);
			}
		}

		private void BeginPacketExecution(Packet packet) {
			// A batch's inner packets run in order, and the batch itself is never given to
			// listeners.
			batchedPacket = packet as SM_BATCHED_PACKET;
			if(batchedPacket == null) {
				ExecutePacket(packet);
			} else {
				foreach(Packet p in batchedPacket.packets) {
					ExecutePacket(p);
				}
			}
		}
	}
}
