using BranoVex.EventDispatcher;
using BranoVex.Network;
using BranoVex.Network.Event;
using EatMe.Config;

namespace BranoVex.Auth
{
	/// <summary>
	/// The game's login service, on a scene object: sends each login route to the matching auth
	/// server login, logs in at start when the config says so (AuthConfig.AutoLogin; the route is the
	/// last one used, the device/guest login on first run), and reports LOGGED_IN once the master
	/// server has accepted the login, LOGIN_FAILED when the auth fails.
	/// </summary>
	public class EatMeLoginService : LoginService
	{
		protected override void Start()
		{
			base.Start();
			GlobalEventDispatcher.GED.AddEventListener(this);

			if (ConfigService.Instance.Config.AuthConfig.AutoLogin)
			{
				Login();
			}
		}

		protected override void AttemptToAuthenticate(LoginType loginType, string uniqueIdUserId, string userId = "")
		{
			AuthServer authServer = Server.INSTANCE.AuthServer;
			switch (loginType)
			{
				case LoginType.DEVICE:
					authServer.LoginGuest();
					break;
				case LoginType.Facebook:
					authServer.LoginFacebook(uniqueIdUserId);
					break;
				case LoginType.GAME_CENTER:
					authServer.LoginGameCenter(uniqueIdUserId);
					break;
				case LoginType.GOOGLE_PLAY_GAMES:
					authServer.LoginGooglePlayGames(uniqueIdUserId, userId);
					break;
			}
		}

		[EventListener]
		private void OnConnectedToMasterServer(EventConnectedToMasterServer evt)
		{
			UpdateLoginCurrentState(LoginState.LOGGED_IN);
		}

		[EventListener]
		private void OnAuthFailed(EventAuthFailed evt)
		{
			UpdateLoginCurrentState(LoginState.LOGIN_FAILED);
		}
	}
}
