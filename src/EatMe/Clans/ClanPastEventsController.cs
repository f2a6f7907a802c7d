/*
 * Keeps the event log panel in step with ClanInfoPD.clanEvents. The subscriptions made in
 * Initialize last for the controller's whole life. Each new entry, or the clear event, redraws the
 * full list through UpdateEvents, which does nothing while no view is loaded. LoadView then draws
 * whatever is held.
 */
using System.Linq;
using EatMe.Util;
using BranoVex.Util;
using Calleza.Packets;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace EatMe.Clans
{
    /// <summary>
    /// Shows the clan's event log from ClanInfoPD and asks the server for entries older than the
    /// oldest one held.
    /// </summary>
    public class ClanPastEventsController : BasicController<ClanPastEventsView>
    {
        private ClanInfoPD ClanInfo
        {
            get { return Singleton<ClansService>.Instance.clanInfo; }
        }

        /// <summary>
        /// Reads ClansService's clanInfo here, so it must already be set when Initialize runs.
        /// </summary>
        public override void Initialize()
        {
            ClanInfo.OnClanNewEventLogEntry += OnClanNewEventLogEntry;
            ClanInfo.OnClanClearedEvent += UpdateEvents;
        }

        internal override void LoadView()
        {
            base.LoadView();

            View.MoreButtonClicked += RequestOlderEvents;

            // Entries that arrived while the view was unloaded appear now.
            UpdateEvents();
        }

        internal override void UnloadView()
        {
            if (View != null)
            {
                View.MoreButtonClicked -= RequestOlderEvents;
            }

            base.UnloadView();
        }

        private void OnClanNewEventLogEntry(ClanEventLogEntryPD entry)
        {
            // The entry passed in is not appended; the whole list is redrawn, so ShowEvents
            // handles ordering and row reuse.
            UpdateEvents();
        }

        private void UpdateEvents()
        {
            if (View != null)
            {
                View.ShowEvents(ClanInfo.clanEvents);
            }
        }

        /// <summary>
        /// With no entry held there is nothing older to ask for.
        /// </summary>
        protected virtual void RequestOlderEvents()
        {
            if (ClanInfo.clanEvents.Count == 0)
            {
                return;
            }

            // The lowest id counts as oldest: held ids 40, 12 and 27 send 12.
            var oldestEventId = ClanInfo.clanEvents.Min(e => e.eventId);

            Debug.LogFormat("[Clan Past Events] Request Older Events. (Oldest - ID: {0})", oldestEventId);

            Singleton<ClansService>.Instance.RequestOlderEvents(oldestEventId);
        }
    }
}
