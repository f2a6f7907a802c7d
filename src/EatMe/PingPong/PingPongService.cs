/*
 * Measures round-trip latency to the master and table servers, copies traffic counters from Server
 * once a second, and shows or hides disconnection popups. A connect event starts a coroutine that
 * ticks every two seconds. Each tick sends a ping if the previous pong has arrived, and otherwise
 * checks how long ago the last ping went out. A pong computes the round trip, updates the running
 * average, re-enables sending and hides popups. For the table it also refreshes the server clock
 * offset and notifies TablePingUpdated listeners. A disconnect event stops the loop and resets the
 * sent time, so the timeout check is skipped until the next ping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EatMe.Analytics;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.EventDispatcher;
using BranoVex.Network;
using BranoVex.Network.Event;
using BranoVex.Network.Packets;
using BranoVex.Util;
using EatMe.Config;
using EatMe.Scripts.Util;
using EatMe.Popup;
using SmartLocalization;
using UnityEngine;
using Debug = BranoVex.Util.Debug;

namespace EatMe.PingPong
{
    public class PingPongService : MonoSingleton<PingPongService>
    {

        /// <summary>
        /// Seconds without a pong before the disconnection popup is shown.
        /// </summary>
        float MAX_PING_TIMEOUT = 4.5f;
        /// <summary>
        /// Seconds without a pong before escalating: a can't-connect popup for the master server,
        /// or an error log for the table.
        /// </summary>
        int MAX_FORC_RECONNECTON_TIMEOUT = 10;
        public int MainPingMs = -1;
        public DateTime MainLastSentPingTime = DateTime.MinValue;
        Coroutine PingPongMain;
        public int MainAvgPingMs;
        int MainPingCounter;
        /// <summary>
        /// Allows at most one outstanding master ping; cleared on send and set again by the pong or
        /// a new start.
        /// </summary>
        bool canSendMainPing = false;
        /// <summary>
        /// Seconds between ticks of both ping loops.
        /// </summary>
        float RepeatIntervalSeconds = 2;
        public int TablePingMs = -1;
        public DateTime TableLastSentPingTime = DateTime.MinValue;
        /// <summary>
        /// Receives each table round trip in ms, or int.MaxValue when either server's ping times
        /// out.
        /// </summary>
        public event Action<int> TablePingUpdated;
        Coroutine PingPongTable;
        public int TableAvgPingMs;
        int TablePingCounter;
        bool canSendTablePing = false;

        public long PacketsSent,PacketsSentPerSecond;
        public long PacketsReceived,PacketsReceivedPerSecond;
        public long BytesSent;
        public long BytesReceived,BytesReceivedPerSecond,BytesSentPerSecond;
        long serverTimeOffset = 0;
        /// <summary>
        /// Local receive time minus server time in ms, taken from the fastest table pong seen so
        /// far.
        /// </summary>
        public long serverTimeOffsetCompensated = 0;

        /// <summary>
        /// Smallest half round trip seen; only a lower value replaces the offsets, and it is never
        /// reset.
        /// </summary>
        private int lowestTripDelay = Int32.MaxValue;

        public bool IsPoorTableConnection { get 
        {
            // The threshold is read from config on each access, so config changes apply at once.
            return TablePingMs > ConfigService.Instance.GetConfigInt (ConfigNames.POOR_CONNECTION_MS);
        } }

        protected override void Awake ()
        {
            base.Awake ();
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                // On WebGL, master-server reconnects are blocked.
                Server.INSTANCE.GetMasterServerConnection().IsReconnectBlocked = true;
            }
        }

        void Start ()
        {
            Server.INSTANCE.RegisterPacketListeners (this);
            GlobalEventDispatcher.GED.AddEventListener (this);

            StartCoroutine (LogAveragePing ());
            StartCoroutine (PingLookup ());
        }

        IEnumerator LogAveragePing ()
        {
            while (true) {
                yield return new WaitForSeconds (30);
                // Reports every 30 s, only while the table is connected and at least one pong has
                // produced a positive average.
                if (Server.INSTANCE.IsTableConnected () && TableAvgPingMs > 0)
                    Singleton<AnalyticsService>.Instance.SendClientEventWithFloatValue (ClientAnalyticEvent.AVERAGE_PING, Application.internetReachability, (float)TableAvgPingMs);
            }
        }

        IEnumerator PingLookup ()
        {
            // Waits 3 s before the first counter copy, then copies once per second.
            yield return new WaitForSeconds (3f);
            while (true) {
                PacketsSent = Server.INSTANCE.PacketsSent;
                PacketsReceived = Server.INSTANCE.PacketsReceived;
                PacketsReceivedPerSecond = Server.INSTANCE.PacketsReceivedPerSecond;
                PacketsSentPerSecond = Server.INSTANCE.PacketsSentPerSecond;
                BytesSent = Server.INSTANCE.BytesSent;
                BytesReceived = Server.INSTANCE.BytesReceived;
                BytesReceivedPerSecond = Server.INSTANCE.BytesReceivedPerSecond;
                BytesSentPerSecond = Server.INSTANCE.BytesSentPerSecond;

                yield return new WaitForSeconds (1f);
            }
        }

        void CheckIfInternetStillAvailable (DateTime pingTime, bool mainServer)
        {
            string server = mainServer ? "#Main" : "#Table";
            // Because checks happen only on loop ticks, a ping sent at 0 s with no reply first
            // shows the popup at the 6 s tick (over 4.5 s) and escalates at the 12 s tick (over 10
            // s).
            if (!IsLastPingTimeDefaultTime (pingTime) && IsPastMaxPingTime (pingTime)) {
                Debug.Log (server + " Packet Way too long before last ping was received, seconds:" + (DateTime.Now - pingTime).TotalSeconds + " lastPing:" + pingTime.ToLongTimeString ());
                PopupManager.Instance.ShowDisconnectionPopup ();
                if (IsPastForceReconnection (pingTime)) {
                    if (mainServer)
                        PopupManager.Instance.ShowCantConnectPopup (LanguageManager.Instance.GetTextValue ("GenericPopup_CantConnectMessage"));
                    else {
                        Debug.LogError (server + " Looks like table connection got broken... what now?");
                    }
                }

                // Fires for master timeouts as well, signalling a broken connection to table
                // listeners.
                if (TablePingUpdated != null) {
                    TablePingUpdated (int.MaxValue);
                }
            }
        }

        #region event listeners

        [EventListener]
        void OnConnectedToMasterServer (EventConnectedToMasterServer evt)
        {
            PingPongMain = StartCoroutine (StartPingPongMain ());
        }

        [EventListener]
        void OnDisconnectedFromMasterServer (EventDisconnectedFromMasterServer evt)
        {
            StopPingPongMain ();
        }
        [EventListener]
        void OnConnectedToTableServer (EventConnectedToTableServer evt)
        {
            PingPongTable = StartCoroutine (StartPingPongTable ());
        }

        [EventListener]
        void OnDisconnectedFromTableServer (EventDisconnectedFromTableServer evt)
        {
            StopPingPongTable ();
        }

        #endregion

        bool IsLastPingTimeDefaultTime (DateTime time)
        {
            return DateTime.MinValue == time;
        }

        bool IsPastMaxPingTime (DateTime time)
        {
            return (DateTime.Now - time).TotalSeconds > MAX_PING_TIMEOUT;
        }

        bool IsPastForceReconnection (DateTime time)
        {
            return (DateTime.Now - time).TotalSeconds > MAX_FORC_RECONNECTON_TIMEOUT;
        }



        IEnumerator StartPingPongMain ()
        {
            Debug.Log ("#PingPong Main start");
            canSendMainPing = true;
            // Each start resets the counters, so averages cover only the current connection.
            MainPingMs = 0;
            MainPingCounter = 0;
            MainAvgPingMs = 0;
            while (true) {
                PingMain ();
                yield return new WaitForSeconds (RepeatIntervalSeconds);
            }
        }

        void StopPingPongMain ()
        {
            Debug.Log ("#PingPong main stop: " + DateTime.Now.ToLongTimeString () + " diff:" + (DateTime.Now - MainLastSentPingTime).TotalSeconds);
            MainLastSentPingTime = DateTime.MinValue;
            StopCoroutine (PingPongMain);
        }

        IEnumerator StartPingPongTable ()
        {
            Debug.Log ("#PingPong Table start");
            canSendTablePing = true;
            TablePingMs = 0;
            TablePingCounter = 0;
            TableAvgPingMs = 0;
            while (true) {
                PingTable ();
                yield return new WaitForSeconds (RepeatIntervalSeconds);
            }
        }

        void StopPingPongTable ()
        {
            Debug.Log ("#PingPong table stop: " + DateTime.Now.ToLongTimeString () + " diff:" + (DateTime.Now - TableLastSentPingTime).TotalSeconds);
            // Resetting to MinValue makes CheckIfInternetStillAvailable skip this server until a
            // new ping is sent.
            TableLastSentPingTime = DateTime.MinValue;
            StopCoroutine (PingPongTable);
        }

        void PingMain ()
        {
            // While a ping is unanswered or the master is disconnected, this tick only checks for
            // a timeout.
            if (canSendMainPing && Server.INSTANCE.IsMasterConnected ()) {
                MainLastSentPingTime = DateTime.Now;
                canSendMainPing = false;
                Server.INSTANCE.SendPacket (new MASTER_PING ());
            } else {
                CheckIfInternetStillAvailable (MainLastSentPingTime, true);
            }
        }
        void PingTable ()
        {
            if (canSendTablePing && Server.INSTANCE.IsTableConnected ()) {
                TableLastSentPingTime = DateTime.Now;
                canSendTablePing = false;
                Server.INSTANCE.SendPacket (new TABLE_PING ());
            } else {
                CheckIfInternetStillAvailable (TableLastSentPingTime, false);
            }
        }

        #region packet listeners

        [PacketListener]
        void OnReceivedMasterPong (MASTER_PONG packet)
        {
            var time = DateTime.Now;
            MainPingMs = (int)((time - MainLastSentPingTime).TotalMilliseconds);
            // Running mean in integer arithmetic with the counter pre-incremented, e.g. an average
            // of 100 over 3 samples plus a new 140 gives (300+140)/4 = 110.
            MainAvgPingMs = ((MainAvgPingMs * MainPingCounter) + MainPingMs) / (++MainPingCounter);
            canSendMainPing = true;
            HidePopups ();
        }

        [PacketListener]
        void OnReceivedMasterPing (MASTER_PING packet)
        {
            // Pings started by the server are answered immediately.
            Server.INSTANCE.SendPacket (new MASTER_PONG ());
        }

        [PacketListener]
        void OnReceivedTablePong (TABLE_PONG packet)
        {
            var time = DateTime.Now;
            TablePingMs = (int)((time - TableLastSentPingTime).TotalMilliseconds);
            TableAvgPingMs = ((TableAvgPingMs * TablePingCounter) + TablePingMs) / (++TablePingCounter);
            // Local time in ms is DateTime ticks divided by ticks per millisecond; packet.timeMs
            // is the server's clock.
            calculateServerTimeOffset (time.Ticks / TimeSpan.TicksPerMillisecond, TablePingMs, packet.timeMs);
            canSendTablePing = true;
            HidePopups ();
            if (TablePingUpdated != null)
                TablePingUpdated (TablePingMs);
        }

        [PacketListener]
        void OnReceivedTablePing (TABLE_PING packet)
        {
            Server.INSTANCE.SendPacket (new TABLE_PONG ());
        }

        #endregion

        void HidePopups ()
        {
            PopupManager.Instance.HideDisconnectionPopup ();
            PopupManager.Instance.HideCantConnectPopup ();
        }

        void calculateServerTimeOffset (long receivedTimeMs, int rtt, long serverTimeMs)
        {
            // Example: rtt 80 gives a delay of 40; receive 1000100 against server 1000000 gives a
            // compensated offset of 100 and a symmetric offset of 60, applied only if 40 is below
            // the lowest delay so far.
            int tripDelayMs = (rtt) / 2;
            if (tripDelayMs < lowestTripDelay)
            {
                lowestTripDelay = tripDelayMs;
                serverTimeOffsetCompensated = receivedTimeMs - serverTimeMs;
                long theoreticalSymmetricOffsetMs = serverTimeOffsetCompensated - tripDelayMs;
                Debug.LogWarning("Resynchronizing server time -> new offset = " + theoreticalSymmetricOffsetMs +" old offset = " + serverTimeOffset);

                serverTimeOffset = theoreticalSymmetricOffsetMs;
            }
        }
    }
}
