using UnityEngine;
using Debug = UnityEngine.Debug;
using System.Linq;
using System.Collections.Generic;
using Calleza.Packets;
using BranoVex.Util;
using EatMe.GameData;
using EatMe.Util;

namespace EatMe.Clans
{
    /// <summary>
    /// Keeps one ClanMemberController per member entry, reusing removed ones, and keeps the list
    /// ordered by trophies so each member's sibling index equals its rank.
    /// </summary>
    public class ClanMemberLeaderboardController : BasicController<ClanMemberLeaderboardView>
    {
        // member (view) list
        private List<ClanMemberController> membersList;

        // clan creation config packet
        private SM_CLAN_CREATION_SETTINGS settingPacket;

        /// <summary>
        /// Raised with the clicked member's player id and name, re-forwarded from each member
        /// controller.
        /// </summary>
        public event System.Action<long, string> OnMemberClickedEvent;

        #region Initialize
        /// <summary>
        /// Subscribes to the service for the controller's whole life, so entries and settings that
        /// arrive before the view loads are still cached and applied in LoadView.
        /// </summary>
        public override void Initialize()
        {
            membersList = new List<ClanMemberController>();

            // subscribe to basic events
            ClansService.Instance.ClanCreationSettingsReceived += OnCreationSettingsReceived;
            ClansService.Instance.clanInfo.OnClanBasicInfoUpdated += OnClanBasicInfoUpdated;
            // The leader flag lives in the player data, so a leadership change redraws too.
            PlayerGameDataService.Instance.OnPlayerInfoUpdated += OnClanBasicInfoUpdated;

            // subscribe to member events
            ClansService.Instance.clanInfo.OnClanNewMemberEntry += OnClanNewMemberEntry;
            ClansService.Instance.OnBatchOfMembersReceived += OnBatchOfMembersReceived;
        }

        /// <summary>
        /// Hides the loading overlay once a batch of members has arrived; ignored while no view is
        /// loaded.
        /// </summary>
        private void OnBatchOfMembersReceived()
        {
            if (View != null)
            {
                View.ShowLoadingView(false);
            }
        }
        #endregion

        #region Basic Lifecycle Methods
        internal override void LoadView()
        {
            base.LoadView();

            // subscribe to view event
            View.DescriptionEditSubmitted += RequestEditDescription;

            // update the basic info with latest info
            View.UpdateBasicInfo(ClansService.Instance.clanInfo);

            // setup the members list; a copy is walked, because a member's update re-sorts the list
            membersList.ToList().ForEach(member =>
            {
                // Members created while the view was unloaded have no view yet, so each one is
                // loaded and attached under the members parent here.
                member.LoadView();
                member.SetParent(View.GetMembersParent());
            });

            // basic settings packet
            if (settingPacket != null)
            {
                // Re-applies a settings packet that arrived before the view existed, so the
                // description character limit is set on every load.
                OnCreationSettingsReceived(settingPacket);
            }
        }

        /// <summary>
        /// Unloads member views but keeps their controllers in the list for the next LoadView.
        /// </summary>
        internal override void UnloadView()
        {
            // unsubscribe from view event
            View.DescriptionEditSubmitted -= RequestEditDescription;

            // unload all member associated views
            membersList.ForEach(member =>
            {
                member.UnloadView();
            });

            base.UnloadView();
        }

        /// <summary>
        /// Event fired when the server replies for a clan member view creation
        /// </summary>
        /// <param name="member"></param>
        private void OnClanNewMemberEntry(ClanMember member)
        {
            // A controller flagged IsRemoved is reused before a new one is built, so the list only
            // grows when every entry is in use.
            Debug.LogFormat("[Member Leaderboard] New member entry. (Member - Name: {0})", member.playerName);
            // lining up a list of reusable members
            ClanMemberController memberController = membersList.FirstOrDefault(m => m.IsRemoved);

            // if no reusable members, create a new one
            if (memberController == null)
            {
                // setting it up
                memberController = new ClanMemberController();

                // if View is loaded, loaded member as well
                if (View != null)
                {
                    // Without a loaded view the new member stays unbuilt until LoadView sets it
                    // up.
                    memberController.Initialize();
                    memberController.SetParent(View.GetMembersParent());
                }

                // Handlers are attached only on creation; a reused controller keeps them, so
                // subscribing again would fire them twice.
                memberController.OnMemberClicked += OnMemberClicked;
                memberController.OnMemberUpdated += SortMember;

                // adding into member list
                membersList.Add(memberController);
            }

            // configure it with the received packet
            memberController.SetMember(member);

            // sort it in a pre-defined order
            SortMember();
        }

        /// <summary>
        /// Sorts members by trophies in descending order and resets each sibling index. Example:
        /// trophies 50, 300 and 120 give ranks 300, 120 and 50.
        /// </summary>
        private void SortMember()
        {
            // constant sorting as the clan member might be upgrading their trophy constantly
            membersList.Sort((a, b) =>
            {
                // List.Sort is not stable, so members with equal trophies can swap places between
                // sorts.
                return b.Trophies.CompareTo(a.Trophies);
            });

            // resetting the sibling order
            for (int i = 0; i < membersList.Count; i++)
            {
                membersList[i].SetOrder(i);
            }
        }

        /// <summary>
        /// Sends the edited text straight to the service; the server reply comes back through
        /// OnClanBasicInfoUpdated.
        /// </summary>
        protected virtual void RequestEditDescription(string value)
        {
            // requesting edition to the clan description
            Debug.LogFormat("[Clan Member Leaderboard] Request Edit Description: {0}", value);
            ClansService.Instance.ChangeDescription(value);
        }

        protected virtual void OnMemberClicked(long playerId, string playerName)
        {
            Debug.LogFormat("[Clan Member Leaderboard] Member Clicked. (Player - ID: {0}, Name: {1})", playerId, playerName);
            if(OnMemberClickedEvent != null)
            {
                OnMemberClickedEvent(playerId, playerName);
            }
        }

        /// <summary>
        /// Fired once the server communicates that the clan creation settings are available
        /// </summary>
        /// <param name="packet"></param>
        protected virtual void OnCreationSettingsReceived(SM_CLAN_CREATION_SETTINGS packet)
        {
            // caching it
            settingPacket = packet;

            // if view is available, set the packet params into the view
            if (View != null)
            {
                View.SetDescCharacterLimit(packet.descriptionLengthMax);
            }
        }

        /// <summary>
        /// Runs whenever clan info changes; it only redraws when a view is loaded, and LoadView
        /// picks up the latest info anyway.
        /// </summary>
        protected virtual void OnClanBasicInfoUpdated()
        {
            if (View != null)
            {
                View.UpdateBasicInfo(ClansService.Instance.clanInfo);
            }
        }
        #endregion
    }
}
