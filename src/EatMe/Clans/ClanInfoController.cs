/*
 * Runs the clan info screen and its three child panels: member leaderboard, statistics and past
 * events. Initialize builds the children and hooks Refresh to clan and player info updates.
 * LoadView then wires the view's button events and loads each child into the view's transform, and
 * UnloadView undoes this. SetActive requests a subscription to a fixed set of clan data types and
 * shows the view, loading it on first activation. A picked member is cached so that the profile,
 * kick and transfer buttons of the action menu act on the last pick. Visibility and invite actions
 * check leadership and show a no-permission popup otherwise.
 */
using EatMe.Clans;
using EatMe.GameData;
using EatMe.Scripts.GameData;
using EatMe.Util;
using Calleza.Enums;
using Calleza.Packets;
using SmartLocalization;
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;
using BranoVex.Util;
using EatMe.Profile;

namespace EatMe.Clans
{

	public class ClanInfoController : BasicController<ClanInfoView>
	{

		private ClanMemberLeaderboardController memberLeaderboardController;
		private ClanStatisticsController statisticsController;
		private ClanPastEventsController pastEventsController;

		/// <summary>
		/// This list is sent to the clans service on every SetActive(true).
		/// </summary>
		private ClanDataType[] subscriptions;

		public event Action OnRequestBackEvent;

		public override void Initialize()
		{
			subscriptions = new ClanDataType[] {
				ClanDataType.LEVEL,
				ClanDataType.CLAN_DESCRIPTION,
				ClanDataType.MEMBERS_LIST,
				ClanDataType.EVENT_LOG,
				ClanDataType.CLAN_STATS,
				ClanDataType.VISIBILITY_SETTINGS,
				ClanDataType.ONLINE_MEMBERS_CNT
			};

			memberLeaderboardController = new ClanMemberLeaderboardController();
			memberLeaderboardController.Initialize();
			memberLeaderboardController.OnMemberClickedEvent += SelectMember;

			statisticsController = new ClanStatisticsController();
			statisticsController.Initialize();

			pastEventsController = new ClanPastEventsController();
			pastEventsController.Initialize();

			// These updates can arrive while no view is loaded, which is why Refresh checks View
			// first.
			Singleton<ClansService>.Instance.clanInfo.OnClanBasicInfoUpdated += Refresh;
			Singleton<PlayerGameDataService>.Instance.OnPlayerInfoUpdated += Refresh;
		}

	    private void Refresh()
	    {
	        if (View != null)
	            View.Refresh();
	    }

	    /// <summary>
	    /// Depends on Initialize, which creates the child controllers loaded here.
	    /// </summary>
	    internal override void LoadView()
		{
			base.LoadView();

			View.BackButtonClicked += OnBacked;

			View.VisibilityChanged += OnVisibilityChanged;
			View.InviteButtonClicked += OnInviteButtonClicked;
			View.LeaveButtonClicked += OnLeaveButtonClicked;
			
			View.ProfileButtonClicked += ProfileButtonClicked;
			View.KickButtonClicked += KickButtonClicked;
			View.TransferLeadershipButtonClicked += OnRequestTransferLeadership;
			
			memberLeaderboardController.LoadView( View.GetTransform() );
			statisticsController.LoadView( View.GetTransform() );
			pastEventsController.LoadView( View.GetTransform() );
		}

		/// <summary>
		/// Unsubscribing, the child unloads and base.UnloadView all run only while a view exists.
		/// </summary>
		internal override void UnloadView()
		{
			if( View != null )
			{
				View.BackButtonClicked -= OnBacked;
				
				View.VisibilityChanged -= OnVisibilityChanged;
				View.InviteButtonClicked -= OnInviteButtonClicked;
				View.LeaveButtonClicked -= OnLeaveButtonClicked;
				
				View.ProfileButtonClicked -= ProfileButtonClicked;
				View.KickButtonClicked -= KickButtonClicked;
				View.TransferLeadershipButtonClicked -= OnRequestTransferLeadership;
				
				memberLeaderboardController.UnloadView();
				statisticsController.UnloadView();
				pastEventsController.UnloadView();
				
				base.UnloadView();
			}
		}

		protected virtual void OnBacked()
		{
			Debug.Log( "[Clan Info] Backed." );
			
			if (OnRequestBackEvent != null)
				OnRequestBackEvent();
		}

		protected virtual void OnVisibilityChanged(ClanVisibility value)
		{
			Debug.LogFormat( "[Clan Info] Modify Visibility Requested: {0}.", value );
			
			var isLeader = Singleton<ClansService>.Instance.clanInfo.IsLeader;

			// For non-leaders the popup is shown and no visibility request goes to the service.
			if (isLeader)
			{
				SendModifyVisibilityRequest( value );
			}
			else
			{
				string subject = LanguageManager.Instance.GetTextValue( "Clan_No_Permission_Subject" );
				string message = LanguageManager.Instance.GetTextValue( "Clan_No_Permission_Message" );

				PopupController<GenericPopupController>.Instance.ShowMessage( subject, message, String.Empty );
			}
		}
		
		private void SendModifyVisibilityRequest(ClanVisibility visibility)
		{
			Singleton<ClansService>.Instance.ChangeVisibility( visibility );
		}

		protected virtual void OnInviteButtonClicked()
		{
			Debug.Log( "[Clan Info] Invite Button Clicked." );

			bool isLeader = Singleton<ClansService>.Instance.clanInfo.IsLeader;

			if( isLeader )
			{
				PopupController<ClanInviteRequestPopupController>.Instance.Show();
			}
			else
			{
				string subject = LanguageManager.Instance.GetTextValue("Clan_No_Permission_Subject");
				string message = LanguageManager.Instance.GetTextValue("Clan_No_Permission_Message");

				PopupController<GenericPopupController>.Instance.ShowMessage( subject, message, String.Empty );
			}

			
		}

		protected virtual void OnLeaveButtonClicked()
		{
			Debug.Log( "[Clan Info] Leave Button Clicked." );

			string subject = LanguageManager.Instance.GetTextValue("Clan_Leave_Confirmation_Subject");
			string message = LanguageManager.Instance.GetTextValue("Clan_Leave_Confirmation_Message");

			// SendLeaveRequest is passed as the question's callback, so the leave request goes out
			// only through this popup.
			PopupController<GenericPopupController>.Instance.ShowQuestion( subject, message, String.Empty, String.Empty, SendLeaveRequest );

		}

		private void SendLeaveRequest()
		{
			Singleton<ClansService>.Instance.RequestLeaveClan();
		}

		protected virtual void SelectMember(long playerId, string playerName)
		{
			var isLeader = Singleton<ClansService>.Instance.clanInfo.IsLeader;

			// The pick is cached before branching so that the action menu's buttons, pressed
			// later, can read it.
			cache_playerId = playerId;
			cache_playerName = playerName;
			
			// Picking yourself always opens your profile, even for a leader, so the kick and
			// transfer menu never targets your own id.
			if (GameDataContainer.PlayerData.PlayerId == cache_playerId)
			{
				RequestProfile( playerId );
				return;
			}


			if( isLeader )
			{
				// Leaders get the action menu at the pointer, and its buttons then call the
				// handlers below.
				View.ShowActionMenu( Input.mousePosition );
			}
			else
			{
				RequestProfile( playerId );
			}
		}

		/// <summary>
		/// Overwritten by every member pick, and left at default values until the first pick.
		/// </summary>
		long cache_playerId;
		string cache_playerName;

		void ProfileButtonClicked()
		{
			RequestProfile(cache_playerId);
		}
		
		
		void KickButtonClicked()
		{
			// The values are passed now, and the confirmation lambda captures its parameter, so
			// picks made while the popup is open do not change the target.
			PromptKickMember(cache_playerId, cache_playerName);
		}
		
		
		private void RequestProfile(long playerId)
		{
			Debug.LogFormat( "[Clan Info] Request Profile. (Player - ID: {0})", playerId );

			Singleton<ProfileService>.Instance.RequestProfilePopupInfo( playerId, true );
			
		}

		private void PromptKickMember(long playerId, string playerName)
		{
			Debug.LogFormat( "[Clan Info] Prompt Kick Member. (Player - ID: {0}, Name: {1})", playerId, playerName );
			
			var subject = LanguageManager.Instance.GetTextValue("Clan_Prompt_KickMember_Subject");
			// The localized template receives the member name as its {0} argument.
			var message = String.Format(LanguageManager.Instance.GetTextValue("Clan_Prompt_KickMember_Message"), playerName);

			PopupController<GenericPopupController>.Instance.ShowQuestion( subject, message, String.Empty, String.Empty, () => {
				KickMember(playerId);
			});
		}
		
		private void KickMember(long playerId)
		{
			Debug.LogFormat( "[Clan Info] Kick Member. (Player - ID: {0})", playerId );

			Singleton<ClansService>.Instance.KickMemberOff( playerId );

		}

		
		private void OnRequestTransferLeadership()
		{
			
			var subject = LanguageManager.Instance.GetTextValue("Clan_Prompt_TransferLeader_Subject");
			// Uses the cached name here, and the id captured below, both taken at the time the
			// prompt opens.
			var message = String.Format(LanguageManager.Instance.GetTextValue("Clan_Prompt_TransferLeader_Message"), cache_playerName);

			// The lambda captures the id chosen now, so later picks do not change the target.
			var playerId = cache_playerId;
			PopupController<GenericPopupController>.Instance.ShowQuestion( subject, message, String.Empty, String.Empty, () => {
				TransferLeadership(playerId);
			});
		}
		
		private void TransferLeadership(long playerId)
		{
			
			Debug.LogFormat( "[Clan Info] Transfer Leadership. (Player - ID: {0})", playerId );
			
			Singleton<ClansService>.Instance.TransferLeadership(playerId);
		}


		public void SetActive(bool flag)
		{
			// Each activation sends the subscription request again; deactivating only hides the
			// view and sends nothing.
			if( flag )
			{
				Debug.Log( "[Clan Info] Subscribed." );

				Singleton<ClansService>.Instance.RequestSubscribe( subscriptions );
			}

			if( View != null )
			{
				// If no view exists, activation loads one and deactivation does nothing.
				View.SetActive( flag );			
			}
			else if( flag )
			{
				LoadView();
			}
		}
		

		public void SetParent(Transform parent)
		{
			// Without a loaded view the parent is not stored, so a later LoadView does not apply
			// it.
			if (View != null)
			{
				View.SetParent(parent);
			}
		}
		

	}

}
