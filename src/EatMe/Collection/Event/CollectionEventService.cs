/*
 * Tracks the current collection event from server packets and runs its countdown. Each
 * SM_EVENT_INFO replaces the stored packet after calling ClearEvent on the old one. It then
 * restarts a coroutine on the shared task manager that lowers the seconds left by one per elapsed
 * second, and passes the packet to OnReceivedEventInfoEvent listeners. Score updates and timer
 * ticks are pushed into the stored packet, whose own events drive the popups. SM_EVENT_END stops
 * the countdown, sets the timer to zero and raises OnReceivedEventRewardEvent.
 */
using System;
using System.Collections;
using EatMe.Character;
using EatMe.FishBowl;
using EatMe.Scripts.Util;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using Calleza.Packets;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace EatMe.Collection.Event 
{
    public class CollectionEventService : Singleton<CollectionEventService>
    {
        public event Action<SM_EVENT_INFO> OnReceivedEventInfoEvent;
        public event Action<SM_EVENT_END> OnReceivedEventRewardEvent;

        private SM_EVENT_INFO eventInfoPacket;

        private int TimeLeftInSec;
        private Coroutine TimeTask;
        private float DecrementTimer;

        /// <summary>
        /// Returns 0 until an event info packet has arrived.
        /// </summary>
        public int CollectionItemId => eventInfoPacket != null ? eventInfoPacket.CollectionEventItemId : 0;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            Server.INSTANCE.RegisterPacketListeners(this);
        }

        private IEnumerator DecrementTimeLeft()
        {
            while(TimeLeftInSec > 0)
            {
                DecrementTimer = 0;
                // Frame deltas add up until one second has passed. The overshoot is dropped when
                // the accumulator resets, so with 0.3 s frames each tick waits 1.2 s.
                while (DecrementTimer < 1.0f)
                {
                    DecrementTimer += Time.deltaTime;
                    yield return null;
                }
                
                UpdateTimer(TimeLeftInSec - 1);
            }

            // Clearing the handle at the end keeps StopTimeTask from stopping a coroutine that has
            // already finished.
            TimeTask = null;
        }

        private void UpdateTimer(int sec)
        {
            TimeLeftInSec = sec;

            if (eventInfoPacket != null)
            {
                this.eventInfoPacket.UpdateTimer(TimeLeftInSec);
            }
        }

        private void StopTimeTask()
        {
            if (TimeTask != null)
            {
                MonoSingleton<UnityTaskManager>.Instance.StopCoroutine(TimeTask);
                TimeTask = null;
            }
        }

        private void ClearPacketReference()
        {
            if (eventInfoPacket != null)
            {
                eventInfoPacket.ClearEvent();
            }
            this.eventInfoPacket = null;
        }

        [PacketListener]
        private void OnReceivedEventInfo(SM_EVENT_INFO packet)
        {
            Debug.LogFormat("[SM_EVENT_INFO] score : {0}", packet.score);
            
            this.ClearPacketReference();
            // Stopping the old countdown before starting a new one keeps a single countdown
            // running.
            this.StopTimeTask();

            this.eventInfoPacket = packet;
            TimeLeftInSec = packet.TimeLeftInSec;
            TimeTask = MonoSingleton<UnityTaskManager>.Instance.StartCoroutine(DecrementTimeLeft());
            
            if (OnReceivedEventInfoEvent != null)
            {
                OnReceivedEventInfoEvent(packet);
            }
        }

        [PacketListener]
        private void OnReceivedEventScoreUpdate(SM_EVENT_SCORE_UPDATE packet)
        {
            // This needs an earlier SM_EVENT_INFO; with no stored packet it throws a
            // NullReferenceException.
            this.eventInfoPacket.UpdateScore(packet.score);
        }

        [PacketListener]
        private void OnReceivedCollectionEventEnd(SM_EVENT_END packet)
        {
            this.StopTimeTask();
            // Setting the timer to zero also pushes 0 into the stored packet, so open views switch
            // to their ended state.
            this.UpdateTimer(0);
            
            if (OnReceivedEventRewardEvent != null)
            {
                OnReceivedEventRewardEvent(packet);
            }
        }
    }
}
