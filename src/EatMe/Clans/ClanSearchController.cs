using EatMe.Util;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace EatMe.Clans
{
    /// <summary>
    /// Clan search on the non-affiliated page: sends searches, lists the server's results and
    /// joins an open clan or asks to join any other.
    /// </summary>
    public class ClanSearchController : BasicController<ClanSearchView>
    {
        /// <summary>
        /// Results that arrive while no view is loaded are kept and shown in LoadView.
        /// </summary>
        private SM_CLAN_SEARCH_RESULT lastResult;

        public override void Initialize()
        {
            ClansService.Instance.ClanSearchResultReceived += OnClanSearchResultReceived;
        }

        internal override void LoadView()
        {
            base.LoadView();

            View.SearchButtonClicked += RequestSearch;
            View.JoinButtonClicked += RequestJoin;

            if (lastResult != null)
            {
                View.ShowResults(lastResult.clans);
            }
        }

        internal override void UnloadView()
        {
            if (View != null)
            {
                View.SearchButtonClicked -= RequestSearch;
                View.JoinButtonClicked -= RequestJoin;
            }

            base.UnloadView();
        }

        protected virtual void RequestSearch(string name, ClanFilterOption filter)
        {
            Debug.LogFormat("[Clan Search] Search. (Name: {0}, Filter: {1})", name, filter);

            ClansService.Instance.RequestSearchClan(name, filter);
        }

        private void OnClanSearchResultReceived(SM_CLAN_SEARCH_RESULT packet)
        {
            lastResult = packet;

            if (View != null)
            {
                View.ShowResults(packet.clans);
            }
        }

        /// <summary>
        /// An open clan is joined straight away. Any other needs a join message, asked in the
        /// join-request popup and sent only when the player confirms.
        /// </summary>
        protected virtual void RequestJoin(ClanSearchResultEntryPD clan)
        {
            Debug.LogFormat("[Clan Search] Join. (Clan - ID: {0}, Name: {1}, Open: {2})", clan.id, clan.name, clan.open);

            if (clan.open)
            {
                ClansService.Instance.JoinClan(clan.id, string.Empty);
                return;
            }

            var popup = PopupController<ClanJoinRequestPopupController>.Instance;
            popup.Confirmed = () => ClansService.Instance.JoinClan(clan.id, popup.GetMessage());
            popup.Canceled = null;
            popup.Show();
        }
    }
}
