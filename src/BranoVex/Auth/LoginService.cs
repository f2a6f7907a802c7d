/*
 * Drives sign-in for the game. It picks a login route from the stored last login type: the device
 * id, a mobile social platform through an ISocialService, or Facebook through the Facebook SDK. It
 * then hands the resulting credential to the abstract AttemptToAuthenticate, which subclasses
 * implement. Start loads the stored type and, off WebGL, creates the social service and
 * initializes Facebook, then subscribes to master-server disconnect and reconnect events. Login,
 * LoginToFacebook and LoginToSocialPlatform move CurrentLoginState through
 * UpdateLoginCurrentState, which also notifies listeners. Facebook connection results all pass
 * through UpdateFacebookConnectStatus, which reports the Facebook id to the server and, on WebGL,
 * starts Login and game loading.
 */
using Calleza.Enums;
using Calleza.Packets;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BranoVex.Network;
using BranoVex.Util;
using SmartLocalization;
using BranoVex.Auth.SocialAPI;
using EatMe.Analytics;
using Facebook.Unity;
using EatMe.Config;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.UI.Loading;
using EatMe.Popup;
using EatMe.Achievement;
using EatMe.WebGL;
using EatMe.FriendList;
using Debug = BranoVex.Util.Debug;

namespace BranoVex.Auth
{
	/// <summary>
	/// Abstract MonoSingleton; a concrete subclass supplies AttemptToAuthenticate, the only step
	/// here that hands a credential to the server.
	/// </summary>
	public abstract class LoginService : MonoSingleton<LoginService>
	{
		/// <summary>
		/// PlayerPrefs key holding LastLoginType as its enum member name, written by every
		/// UpdateLastLoginType and read back by LoadLastLogin at start.
		/// </summary>
		private const string LAST_LOGIN_TYPE_KEY = "LAST_LOGIN_TYPE";

		/// <summary>
		/// PlayerPrefs flag set to 1 once a Facebook connection with an access token succeeds; this
		/// class only writes it.
		/// </summary>
		private const string LOGGED_INTO_FB = "HAS_LOGGED_INTO_FB";

		#region Localization Keys
		private const string LOGIN_SOCIAL_TITLE_KEY = "login_social_title";
		private const string LOGIN_SOICAL_DESC_KEY = "login_social_desc";
		private const string LOGIN_SOICAL_FACEBOOK_KEY = "login_social_facebook";
		private const string LOGIN_SOCIAL_REJUCTED_KEY = "login_social_rejected";
		private const string LOGIN_SOCIAL_PLATFORM_KEY = "login_social_platform_gp";

		#endregion localization Keys

		#region LoginState Events
		/// <summary>
		/// LOGGED_OUT at start and after Logout, AUTHENTICATING_WITH_SERVER once a credential is on
		/// its way, LOGIN_FAILED when the social platform login fails, LOGIN_CANCELED from
		/// LoginCanceledByUser; this class never sets the other two itself, but a subclass can
		/// through the protected UpdateLoginCurrentState.
		/// </summary>
		public enum LoginState
		{
			LOGGED_OUT,
			LOGGING_INTO_SOCIAL_SERVICE,
			AUTHENTICATING_WITH_SERVER,
			LOGGED_IN,
			LOGIN_FAILED,
			LOGIN_CANCELED
		};

		public event Action<LoginState> OnLoginStateUpdated;
		#endregion  LoginState Events

		public LoginState CurrentLoginState { get; private set; }

		/// <summary>
		/// Decides which branch Login takes; kept in sync with PlayerPrefs by UpdateLastLoginType.
		/// </summary>
		private LoginType LastLoginType;
		private ISocialService socialService;

		/// <summary>
		/// Receives the device id for DEVICE, the Facebook access token string for Facebook, or a
		/// server auth code plus the platform user id for the mobile social platforms.
		/// </summary>
		protected abstract void AttemptToAuthenticate(LoginType device, string uniqueIdUserId, string userId = "");

		/* Friend List Events*/
		public event Action<List<FriendData>> OnSocialFriendListReceived;

		/*Achievement Events*/
		public event Action<List<UnityEngine.SocialPlatforms.IAchievement>> OnAchievementDataReceived;

		public bool IsLoggedInToSocialService { get { return socialService != null && socialService.IsLoggedIn; } }
		/// <summary>
		/// Needs both an SDK connection and Facebook as the last login route, so a player who
		/// linked Facebook but signed in by device reads false.
		/// </summary>
		public bool IsLoggedInToFacebook { get { return ConnectedToFacebook && LastLoginType == LoginType.Facebook; } }

		/// <summary>
		/// Get the Social Player Name from GooglePlayGame or GameCenter
		/// </summary>
		/// <value>The default name of the player.</value>
		public string DefaultPlayerName {
			get {
				// Empty whenever there is no social service, which is the case on WebGL because
				// Start skips SetupSocialService there.
				return socialService != null ? socialService.DefaultPlayerName : string.Empty; 
			}
		}

		public long PlayerId { get; private set; }

        /// <summary>
        /// Read permissions asked for by ConnectToFacebook; UpdateFacebookConnectStatus queries the
        /// email only if the granted token includes "email".
        /// </summary>
        public string[] FacebookLoginScope = new string[] { "email", "user_friends", "public_profile" };

		public event Action OnConnectedToSocialNetwork;

		public bool ConnectedToFacebook { get; private set; }
		/// <summary>
		/// Raised with true after a connection that has an access token, and with false by
		/// DisconnectFacebook; LoginToFacebook hooks a one-shot handler here.
		/// </summary>
		public event Action<bool> OnFacebookConnectUpdate;

		/// <summary>
		/// Persisted by name through ToString, so a stored string must still match a member name
		/// for LoadLastLogin to parse it back.
		/// </summary>
		protected enum LoginType
		{
			DEVICE,
			GOOGLE_PLAY_GAMES,
			GAME_CENTER,
			Facebook
		};

		/*----------------------------------Initialization and Setup----------------------------------*/

		protected virtual void Start()
		{
            // On WebGL no ISocialService is created and Facebook is not initialized here, so
            // socialService stays null and every social-platform call in this class becomes a
            // no-op.
            if(Application.platform == RuntimePlatform.WebGLPlayer)
            {
            	LoadLastLogin();
				CurrentLoginState = LoginState.LOGGED_OUT;
				Network.Server.INSTANCE.GetMasterServerConnection().OnJustDisconnectedEvent += OnMasterDisconnected;
				Network.Server.INSTANCE.GetMasterServerConnection().OnReconnectionEvent += OnMasterReconnection;
				return;
            }

			// The last login type must be loaded before anything calls Login, since it picks the
			// route.
			LoadLastLogin();

			SetupSocialService();

            InitializeFb();

            CurrentLoginState = LoginState.LOGGED_OUT;
			Network.Server.INSTANCE.GetMasterServerConnection().OnJustDisconnectedEvent += OnMasterDisconnected;
			Network.Server.INSTANCE.GetMasterServerConnection().OnReconnectionEvent += OnMasterReconnection;
		}

        public void InitializeFb()
        {
            // FB.Init is started only once and reports back through InitCallback; if the SDK is
            // already up on WebGL the player is treated as connected at once, which there also
            // triggers Login and game loading.
            if (!FB.IsInitialized)
            {
                Debug.Log("FB Initialize");
                FB.Init(InitCallback, null, null);
            }
			else if(Application.platform == RuntimePlatform.WebGLPlayer)
            {
                UpdateFacebookConnectStatus(true, false);
            }
        }
        
        private void InitCallback()
		{
			// Reuses an existing Facebook session: when the SDK is ready and a user is already
			// logged in, status becomes connected; otherwise, including an initialized SDK with
			// nobody logged in, only the message below is logged.
			if (FB.IsInitialized && FB.IsLoggedIn)
			{
				Debug.Log("FB InitCallback");

				if (FB.IsLoggedIn)
					UpdateFacebookConnectStatus(true, false);
				else
				{
					if (IsWaitForLoginFacebookAfterInitCompleted)
					{
						IsWaitForLoginFacebookAfterInitCompleted = false;
						ConnectToFacebook(false);
					}
				}

			}
			else
			{
				Debug.Log("FB Failed to Initialize the Facebook SDK");
			}
		}

		/// <summary>
		/// Single place where the state changes: logs it, stores it, then notifies subscribers of
		/// OnLoginStateUpdated.
		/// </summary>
		protected void UpdateLoginCurrentState (LoginState state)
		{
			Debug.Log("Login State update: " + state);
			CurrentLoginState = state;

			if (OnLoginStateUpdated != null)
				OnLoginStateUpdated (state);
		}

		private void SetupSocialService()
		{
			// The service is always the Google Play Games implementation; its friend data is
			// relayed through OnSocialFriendListLoaded.
			socialService = new GPGService ();

			if(socialService != null)
			{
				socialService.Initialize();
				socialService.OnFriendDataRecieved += OnSocialFriendListLoaded;
			}
		}

		void UpdateLastLoginType(LoginType loginType) {
			Debug.Log("#auth UpdateLastLoginType to: " + loginType);
			LastLoginType = loginType;
			PlayerPrefs.SetString(LAST_LOGIN_TYPE_KEY, LastLoginType.ToString());
		}

		private void LoadLastLogin() {
			// With no saved value WebGL defaults to Facebook and other platforms to DEVICE; either
			// way the key is written back.
			if(PlayerPrefs.HasKey(LAST_LOGIN_TYPE_KEY)) {
				UpdateLastLoginType(EnumUtil.ParseEnum<LoginType>(PlayerPrefs.GetString(LAST_LOGIN_TYPE_KEY)));
			} else  {
				UpdateLastLoginType(Application.platform == RuntimePlatform.WebGLPlayer ? LoginType.Facebook : LoginType.DEVICE);
			}
		}
		/*----------------------------------Login and Logout----------------------------------*/

		public void LoginCanceledByUser () {
			UpdateLoginCurrentState(LoginState.LOGIN_CANCELED);
		}

		/// <summary>
		/// An existing LOGGED_IN session is logged out first, which disconnects from the server.
		/// DEVICE, or no social service at all, authenticates with the device id off WebGL or goes
		/// through Facebook on WebGL. The Facebook type goes through LoginToFacebook, and any other
		/// type goes through the social platform.
		/// </summary>
		public void Login()
		{
			Debug.Log("#auth Attemping to login with: " + LastLoginType);

			if(CurrentLoginState == LoginState.LOGGED_IN)
			{
				Debug.Log("#auth currently logged in, logging out first");
				Logout();
			}

			if(socialService == null || LastLoginType == LoginType.DEVICE)
			{
				if(Application.platform != RuntimePlatform.WebGLPlayer)
				{
					// Device login drops the social service's cached user id before
					// authenticating.
					if (socialService != null)
						socialService.ClearCachedUserId();

					AttemptToAuthenticate(
						LoginType.DEVICE,
						Server.INSTANCE.AuthServer.GetDeviceId()
					);
				}
				else
				{
					LoginToFacebook();
				}

				// Set on WebGL as well, even though the Facebook connection started above may
				// still be pending.
				UpdateLoginCurrentState(LoginState.AUTHENTICATING_WITH_SERVER);
			}
			else if(LastLoginType == LoginType.Facebook) {
				LoginToFacebook();
			}
			else
			{
				LoginToSocialPlatform();
			}
		}
		/// <summary>
		/// When already connected, stores Facebook as the login type and authenticates with the
		/// current token string. Otherwise it starts a connection and retries itself once the
		/// connection reports true.
		/// </summary>
		public void LoginToFacebook()
		{
			if(ConnectedToFacebook)
			{
				UpdateLastLoginType(LoginType.Facebook);
				AttemptToAuthenticate(LoginType.Facebook, AccessToken.CurrentAccessToken.TokenString);
			}
			else
			{
				// Declared as null first so the lambda can refer to itself and unsubscribe after
				// its first call, whatever the result.
				Action<bool> callback = null;
				callback = (bool isConnected) =>
				{
					if (OnFacebookConnectUpdate != null)
						OnFacebookConnectUpdate -= callback;

					if (isConnected)
						LoginToFacebook();
				};
				OnFacebookConnectUpdate += callback;
				ConnectToFacebook(false);
			}
		}

		/// <summary>
		/// Does nothing beyond the optional logout when socialService is null, as on WebGL.
		/// </summary>
		public void LoginToSocialPlatform()
		{
			if(CurrentLoginState == LoginState.LOGGED_IN)
			{
				Debug.Log("#auth LoginToSocialPlatform logout");
				Logout();
			}

			if(socialService != null)
			{
				// An already-authenticated player skips AttemptToLogin, which in GPGService throws
				// AlreadyAuthenticatedException.
				if(socialService.IsLoggedIn)
				{
					Debug.Log("#auth LoginToSocialPlatform already authenticated");
					OnSuccessfulMobileSocialNetworkConnection();
				}
				else
				{
					Debug.Log("#auth LoginToSocialPlatform attempting to auth");
					socialService.AttemptToLogin(success =>
					{
						if(success)
						{
							OnSuccessfulMobileSocialNetworkConnection();
						}
						else
						{
							OnSocialLoginFailed();
						}
					});
				}
			}
		}

		/// <summary>
		/// Sets LOGIN_FAILED and shows a popup whose button switches the stored type to DEVICE and
		/// calls Login, so confirming falls back to device login.
		/// </summary>
		private void OnSocialLoginFailed()
		{
			Debug.LogError("#auth Failed to authenticate social service: "+ CurrentLoginState + ", defaulting to device login");
			UpdateLoginCurrentState (LoginState.LOGIN_FAILED);
			PopupController<GenericPopupController>.Instance.ShowMessage("Login Failed", string.Format("Failed to authenticate {0}. please login again from setting.", LanguageManager.Instance.GetTextValue(LOGIN_SOCIAL_PLATFORM_KEY)), string.Empty, () =>
			{
				UpdateLastLoginType(LoginType.DEVICE);
				Login();
			});
		}

		/// <summary>
		/// Login restarts only from LOGGED_OUT or LOGIN_FAILED, but in every state the
		/// disconnection popup is shown and reconnection is unblocked on both master and table
		/// connections.
		/// </summary>
		public void RetryLogin () {
			if(CurrentLoginState == LoginState.LOGGED_OUT || CurrentLoginState == LoginState.LOGIN_FAILED)
				Login();

			MonoSingleton<PopupManager>.Instance.ShowDisconnectionPopup();
			Server.INSTANCE.GetMasterServerConnection().SetReconnectionBlocked(false);
			Server.INSTANCE.GetTableServerConnection().SetReconnectionBlocked(false);
		}
		/// <summary>
		/// Requires a social service, which exists only off WebGL.
		/// </summary>
		public void LogoutSocialPlatform()
		{
			socialService.SocialLogout();
		}

		/*----------------------------------Social Network login callbacks----------------------------------*/

		private void OnSuccessfulMobileSocialNetworkConnection () {
			// Android maps to GOOGLE_PLAY_GAMES and every other platform to GAME_CENTER.
			LoginType mobileLogin = Application.platform == RuntimePlatform.Android ? LoginType.GOOGLE_PLAY_GAMES : LoginType.GAME_CENTER;
			// Logs out only when already logged in through a different route, so re-authenticating
			// over the same route keeps the session.
			if (CurrentLoginState == LoginState.LOGGED_IN && mobileLogin != LastLoginType) {
				Debug.Log("#auth OnSuccessfulMobileSocialNetworkConnection Loggin out of: " + LastLoginType);
				Logout();
			}

			Debug.Log ("#auth Successfully logged into " + mobileLogin + ". Now attempting to authenticate with our server...");

			UpdateLastLoginType(mobileLogin);
			// The achievement request is not awaited; the auth code request below runs
			// independently.
			socialService.GetAchievementData();

			// Reached only after the service reports a login, since GPGService throws
			// NotAuthenticatedException otherwise; an empty or null code counts as a failed login.
			socialService.GetServerAuthToken(accessCode => 
			{
				Debug.Log("#auth Google Server auth code received :: " + !string.IsNullOrEmpty(accessCode));
				if (string.IsNullOrEmpty(accessCode))
				{
					OnSocialLoginFailed();
				}
				else
				{
					AttemptToAuthenticate(LastLoginType, accessCode, socialService.UserId);
					UpdateLoginCurrentState (LoginState.AUTHENTICATING_WITH_SERVER);
					if (OnConnectedToSocialNetwork != null)
						OnConnectedToSocialNetwork();
				}

			});
		}

		/// <summary>
		/// Disconnect and reconnection both show the same disconnection popup.
		/// </summary>
		public void OnMasterDisconnected()
		{
			MonoSingleton<PopupManager>.Instance.ShowDisconnectionPopup();
		}
		public void OnMasterReconnection()
		{
			MonoSingleton<PopupManager>.Instance.ShowDisconnectionPopup();
		}
		#region Social API
		public void ShowSocialLeaderboard(string leaderboardId) {
			if(socialService != null) {
				socialService.ShowLeaderboard(leaderboardId);
			}
		}

		/// <summary>
		/// Results arrive later through OnFriendDataRecieved, OnSocialFriendListLoaded and then
		/// OnSocialFriendListReceived.
		/// </summary>
		public void GetFriendDataList()
		{
			List<FriendData> lstFriendList = new List<FriendData>();
			if(socialService != null)
			{
				socialService.GetFriendDataList();
			}
		}

#region Facebook API
		/// <summary>
		/// An uninitialized SDK reports not connected, and an existing session reports connected.
		/// Otherwise the login dialog asks for FacebookLoginScope; a cancelled dialog reports
		/// false, while an error is only logged and no status update or event follows.
		/// </summary>
		public void ConnectToFacebook(bool lobbyFbButtonClicked)
		{
			if (!FB.IsInitialized)
			{
				Debug.LogWarning("Attempting to login to facebook before FB.Init() has returned.");
				UpdateFacebookConnectStatus(false, lobbyFbButtonClicked);
				return;
			}
			
			if (FB.IsLoggedIn)
			{
				Debug.Log("FB already connected");
				UpdateFacebookConnectStatus(true, false);
			}
			else
			{
				Debug.Log("FB LogInWithReadPermissions");
				FB.LogInWithReadPermissions(FacebookLoginScope, result => {
					if (string.IsNullOrEmpty(result.Error))
					{
						Debug.Log("#FB result.cancelled :: "+result.Cancelled);
						UpdateFacebookConnectStatus(!result.Cancelled, lobbyFbButtonClicked);
					}
					else
					{
						Debug.LogWarningFormat("FB ConnectToFacebook ERROR : {0}", result.Error);
					}
				});
			}
		}

		/// <summary>
		/// On WebGL the Facebook button is hidden and the game loader started only on the first
		/// successful connection.
		/// </summary>
		bool isFacebookLoginButtonActive = true;
		/// <summary>
		/// Stores the flag; on false nothing else happens and no event is raised. On true with a
		/// token, it reports the Facebook user id to the server, sets the PlayerPrefs flag, raises
		/// OnFacebookConnectUpdate and, on WebGL, calls Login.
		/// </summary>
		private void UpdateFacebookConnectStatus(bool connected, bool lobbyFbButtonClicked)
		{
			ConnectedToFacebook = connected;

			if (connected)
			{
				if (AccessToken.CurrentAccessToken != null)
				{
					Debug.Log("### FB CONNECT " + AccessToken.CurrentAccessToken.UserId);

					if (AccessToken.CurrentAccessToken.Permissions.Contains("email"))
					{
						// The packet is sent only after this Graph request completes; on an error
						// or missing field the email stays empty.
						FB.API("/me?fields=email", HttpMethod.GET, graphResult => {
							string email = string.Empty;
							object emailValue;
							if (string.IsNullOrEmpty(graphResult.Error) && graphResult.ResultDictionary != null
								&& graphResult.ResultDictionary.TryGetValue("email", out emailValue))
								email = emailValue as string;

							Server.INSTANCE.SendPacket(new CM_UPDATE_FACEBOOK_ID
							{
								facebookId = AccessToken.CurrentAccessToken.UserId,
								facebookEmail = email
							});
							BranoVex.Util.Debug.LogFormat("### FB ID {0} email: {1}", AccessToken.CurrentAccessToken.UserId, email);
						});
					}
					else
					{
						Server.INSTANCE.SendPacket(new CM_UPDATE_FACEBOOK_ID
						{
							facebookId = AccessToken.CurrentAccessToken.UserId,
							facebookEmail = string.Empty
						});
					}

					PlayerPrefs.SetInt(LOGGED_INTO_FB, 1);

					// Raising here also fires the one-shot handler from LoginToFacebook, which
					// then authenticates with the token.
					if (OnFacebookConnectUpdate != null)
						OnFacebookConnectUpdate(connected);

					if (Application.platform == RuntimePlatform.WebGLPlayer)
					{
						Login();

						if(isFacebookLoginButtonActive)
                        {
                        	isFacebookLoginButtonActive = false;
							WebGLPanelController.OnSetFacebookButtonActiveEvent(false);
							MonoSingleton<LoadingView>.Instance.SetLoadingBarActive(true);
							MonoSingleton<GameLoader>.Instance.Initialize();
                        }
					}
				}
				else
				{
					Debug.LogError("#FB AccessToken is Null when FB connected is true");
				}
			}
		}

		/// <summary>
		/// Raises OnFacebookConnectUpdate(false) only when a session existed; ConnectedToFacebook
		/// itself is left as it was.
		/// </summary>
		public void DisconnectFacebook()
		{
			if (FB.IsLoggedIn)
			{
				FB.LogOut();

				if (OnFacebookConnectUpdate != null)
					OnFacebookConnectUpdate(false);
			}
		}
					
		/// <summary>
		/// Invites only people not yet using the app, at most 25 per request. Every result key
		/// containing "to" holds comma-separated ids, so "1,2" adds two ids. Those ids go to the
		/// server and their count to analytics.
		/// </summary>
		public void SendAppRequestToFbFriends()
		{
			List<object> NonFriends = new List<object>() { "app_non_users" };
			FB.AppRequest("Eat me", null, NonFriends, null, 25, "", "", result => {
				if (result.ResultDictionary != null)
				{
					List<string> facebookIds = new List<string>();
					foreach (var item in result.ResultDictionary)
					{
						if(!string.IsNullOrEmpty(item.Key) && item.Key.Contains("to"))
						{
							string[] splittedFbIds = item.Value.ToString().Split(',');
							foreach(var fbid in splittedFbIds)
							{
								facebookIds.Add(fbid);
							}
						}
					}
					if (facebookIds.Count > 0)
					{
						Debug.Log("Sending cm_fb_invites_request to: " + EnumerableUtil.PrintToString(facebookIds));
						CM_FB_INVITES_REQUEST invitesPacket = new CM_FB_INVITES_REQUEST
						{
							invitedFbFriendIds = facebookIds.ToArray()
						};
						Server.INSTANCE.SendPacket(invitesPacket);
						Singleton<AnalyticsService>.Instance.SendEvent(AnalyticEvent.INVITE_FRIEND_THROUGH_FB, facebookIds.Count);
					}
				}
			});
		}
		#endregion

		/// <summary>
		/// Both leaderboard and progress reports are dropped unless the service is authenticated;
		/// in that case ReportProgress never calls its callback.
		/// </summary>
		public void ReportLeaderboardScore(string leaderboardId, long score) {
			if(socialService != null && socialService.Authenticated) {
				socialService.UpdateLeaderboardScore(leaderboardId, score);
			}
		}

		public void ReportFacebookConnectScore(long score)
		{
			if(FB.IsLoggedIn) {
			}
		}

		public void ReportProgress(AchievementData aData, double value, Action<bool> callback)
		{
			if(socialService != null && socialService.Authenticated) {
				socialService.ReportProgress(aData, value, callback);
			}
		}

		/* Achievement */
		public void ShowAchievements()
		{
			if(socialService != null)
				socialService.ShowAchievementsUI();
		}
		#endregion

		/// <summary>
		/// State is set to LOGGED_OUT before disconnecting; clearAuthData passes straight to
		/// Server.Disconnect.
		/// </summary>
		public void Logout(bool clearAuthData = true)
		{
			UpdateLoginCurrentState(LoginState.LOGGED_OUT);
			Server.INSTANCE.Disconnect(clearAuthData);
		}

		#region  Callback when Social Service returns.
		void OnSocialFriendListLoaded (List<FriendData> socialFriendList) {
			Debug.Log ("PWF LoginService :: OnSocialFriendListReceived() :: Nos." + socialFriendList.Count);
			OnSocialFriendListReceived(socialFriendList);
		}
		#endregion CallBack


        /// <summary>
        /// -1 signals no social login, the same value GPGService uses when not authenticated.
        /// </summary>
        public void GetCompletedAchievementCount(Action<int> callback)
        {
			if (IsLoggedInToSocialService)
            {
                socialService.GetCompletedAchievementCount(callback);
            }
            else
            {
				Debug.Log("[LoginService] Failed to get completed achievement count due to does not login to Social Service");
                callback(-1);
            }
        }

		/// <summary>
		/// The Google-coloured button uses the platform label and the social platform login; the
		/// reject button carries no callback.
		/// </summary>
		public void ShowLoginSocialPopup () {

			GenericPopupController popup = PopupController<GenericPopupController>.Instance;
			var title = LanguageManager.Instance.GetTextValue(LOGIN_SOCIAL_TITLE_KEY);
			var desc = LanguageManager.Instance.GetTextValue(LOGIN_SOICAL_DESC_KEY);

			var facebookButton = new GenericButtonData
			{
				color = ButtonColor.FACEBOOK,
				text = LanguageManager.Instance.GetTextValue(LOGIN_SOICAL_FACEBOOK_KEY),
				callback = () =>
				{
					LoginToFacebook();
				}
			};

			var gamecenterButton = new GenericButtonData
			{
				color = ButtonColor.GOOGLE,
				text = LanguageManager.Instance.GetTextValue(LOGIN_SOCIAL_PLATFORM_KEY),
				callback = () =>
				{
					LoginToSocialPlatform();
				}
			};

			var rejectButton = new GenericButtonData
			{
				color = ButtonColor.RED,
				text = LanguageManager.Instance.GetTextValue(LOGIN_SOCIAL_REJUCTED_KEY),
			};

			popup.ShowPopup(title, desc, facebookButton, gamecenterButton, rejectButton, false);
		}

		/// <summary>
		/// Asks at most once per instance, since hasAlreadyPrompted is not persisted, and only off
		/// WebGL with a Facebook session and enough games played. The message variant depends on
		/// whether the player already has friends, and accepting runs SendAppRequestToFbFriends.
		/// </summary>
		public void PromptFriendInvitation()
        {
            if (Application.platform != RuntimePlatform.WebGLPlayer && FB.IsLoggedIn && !hasAlreadyPrompted 
                &&  GameDataContainer.PlayerData.PlayerStats.gamesPlayed >= ConfigService.Instance.GetConfigInt(ConfigNames.BATTLE_COUNT_TO_UNLOCK_FRIEND))
            {
                hasAlreadyPrompted = true;
                var fs = FriendService.Instance;
                int friendsCount = fs.FriendsCount;
                int qty = fs.invite;

                string currency = LanguageManager.Instance.GetTextValue(fs.inviteCurrency.ToString() );

                PopupController<GenericPopupController>.Instance.ShowQuestion(
                    LanguageManager.Instance.GetTextValue("Facebook.Invitation.Subject"),
                    friendsCount > 0
                        ? string.Format(LanguageManager.Instance.GetTextValue("Has_Friends_FB_Invite"), friendsCount, qty, currency)
                        : string.Format(LanguageManager.Instance.GetTextValue("No_Friends_FB_Invite"), qty, currency),
                        LanguageManager.Instance.GetTextValue("Facebook.InviteNow"),
                        LanguageManager.Instance.GetTextValue("Facebook.Later"),
                        SendAppRequestToFbFriends
                );
            }
        }
        public bool hasAlreadyPrompted;
		/// <summary>
		/// Only read and cleared in InitCallback; nothing in this class sets it to true.
		/// </summary>
		private bool IsWaitForLoginFacebookAfterInitCompleted;
	}
}
