/*
 * Tracks the client's connection state (OFFLINE, LOBBY or TABLE) and applies its side effects. It
 * starts OFFLINE, then listens to application pause and focus events, master-server connection
 * events and server packets; each handler funnels into SetState, which ignores repeats,
 * reconfigures the main canvas, screen sleep and disconnection popup, and then notifies
 * OnGameStateUpdated subscribers. OnInitialized must find an object tagged Canvas, since LOBBY and
 * TABLE transitions write to its render mode.
 */
using EatMe.Analytics;
using EatMe.Popup;
using EatMe.Scripts.Util;
using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.Network;
using BranoVex.Network.Event;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Network.Packets;
using BranoVex.Util;
using SmartLocalization;
using System;
using UnityEngine;

namespace EatMe.GameState
{

	public class GameStateService : Singleton<GameStateService>
	{
		public Calleza.Enums.GameState CurrentState { get; private set; }

		public event Action<Calleza.Enums.GameState> OnGameStateUpdated;

		private bool showingInternetNotAvailablePopup = false;

		private UnityEngine.Canvas mainCanvas;

		private const string FB_AUTH_ERROR_STRING = "FB_AUTH_ERROR";

		protected override void OnInitialized()
		{
			CurrentState = Calleza.Enums.GameState.OFFLINE;
			mainCanvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<UnityEngine.Canvas>();
			// Registering with both the dispatcher and the server is what lets the attributed
			// handlers below run.
			GlobalEventDispatcher.GED.AddEventListener(this);
			Server.INSTANCE.RegisterPacketListeners(this);
		}

		#region Application status listeners
		[EventListener]
		void OnApplicationPaused(UnityApplicationPauseEvent pause)
		{
			// In the editor with web sockets enabled, pausing is ignored; the focus handler covers
			// that case instead.
			if (Application.isEditor && WebSocketWrapper.Instance.EnableWebSocket)
			{
				return;
			}

			if (pause.IsPaused)
			{
				SetState(Calleza.Enums.GameState.OFFLINE);	
			}
		}
		[EventListener]
		void OnApplicationFocus(UnityApplicationFocusEvent focus)
		{
			// Losing focus counts as going offline only on WebGL or in that editor setup.
			if (Application.platform == RuntimePlatform.WebGLPlayer ||
				(Application.isEditor && WebSocketWrapper.Instance.EnableWebSocket))
			{
				if (!focus.IsFocused)
				{
					SetState(Calleza.Enums.GameState.OFFLINE);
				}
			}
		}
		#endregion
		

		private void SetState(Calleza.Enums.GameState newState)
		{

			// Equal states are dropped, so the popup, analytics event and OnGameStateUpdated fire
			// once per real change.
			if (CurrentState != newState)
			{
				CurrentState = newState;

				switch (newState)
				{
					case Calleza.Enums.GameState.OFFLINE:
						Screen.sleepTimeout = SleepTimeout.NeverSleep;
						MonoSingleton<PopupManager>.Instance.ShowDisconnectionPopup();
						break;
					case Calleza.Enums.GameState.LOBBY:
						// The lobby renders through a camera and lets the device sleep again;
						// JOINED_LOBBY is sent on each entry into LOBBY from another state.
						mainCanvas.renderMode = UnityEngine.RenderMode.ScreenSpaceCamera;
						Screen.sleepTimeout = SleepTimeout.SystemSetting;
						MonoSingleton<PopupManager>.Instance.HideDisconnectionPopup();
						Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.JOINED_LOBBY);
						break;
					case Calleza.Enums.GameState.TABLE:
						mainCanvas.renderMode = UnityEngine.RenderMode.ScreenSpaceOverlay;
						Screen.sleepTimeout = SleepTimeout.NeverSleep;
						MonoSingleton<PopupManager>.Instance.HideDisconnectionPopup();
						break;
				}

				if (OnGameStateUpdated != null)
				{
					OnGameStateUpdated(CurrentState);
				}

				BranoVex.Util.Debug.Log("Updated game state: " + newState);

			}
		}

		private void TryDisableConnectionErrorPopup()
		{
			MonoSingleton<PopupManager>.Instance.HideDisconnectionPopup();
		}

		[PacketListener]
		void OnReceivedGameStateUpdate(SM_GAME_STATE packet)
		{
			// Only LOBBY is taken from this packet; TABLE is entered through a successful table
			// auth or world info instead.
			switch (packet.gameState)
			{
				case Calleza.Enums.GameState.LOBBY:
					SetState(packet.gameState);
					break;
				case Calleza.Enums.GameState.TABLE:
					break;
			}
		}


		[EventListener]
		void OnConnectedToMasterServer(EventConnectedToMasterServer evt)
		{
			BranoVex.Util.Debug.Log("conneected to master ");
			// When a Facebook login was in progress, the reconnect clears that flag and closes the
			// disconnection popup and any shown generic popup.
			if (MonoSingleton<PopupManager>.Instance.isTryingToLoginToFacebook)
			{
				MonoSingleton<PopupManager>.Instance.isTryingToLoginToFacebook = false;
				MonoSingleton<PopupManager>.Instance.HideDisconnectionPopup();
				if (PopupController<GenericPopupController>.Instance.isPopupShown)
					PopupController<GenericPopupController>.Instance.Hide();
			}
		}

		[PacketListener]
		void OnConnectionClosed(SM_TABLE_CONNECTION_CLOSED packet)
		{
			BranoVex.Util.Debug.Log("SM_TABLE_CONNECTION_CLOSED reason:" + packet.reason);

			// These close reasons return the client to the lobby; other reasons leave the state
			// unchanged here.
			switch (packet.reason)
			{
				case ConnectionCloseReason.SERVER_RESTART:
				case ConnectionCloseReason.END_OF_HANDLING:
				case ConnectionCloseReason.NOT_AUTHED:
					SetState(Calleza.Enums.GameState.LOBBY);
					break;
			}
		}

		[PacketListener]
		void HandleTableAuthResponse(SM_TABLE_AUTH_RESPONSE packet)
		{
			if (packet.authResponse == TableAuthResponse.SUCCESS)
			{
				SetState(Calleza.Enums.GameState.TABLE);
			}
		}

		[PacketListener]
		void OnReceiveWorldInfo(SM_WORLD_INFO packet)
		{
			SetState(Calleza.Enums.GameState.TABLE);
		}

		[EventListener]
		void OnEventCouldConnectToAuth(EventMasterServerReconnectionGaveUp evt)
		{
			BranoVex.Util.Debug.Log("#popup EventMasterServerReconnectionGaveUp connection gave up");
			OnConnectionGaveUp();
		}

		[EventListener]
		void OnEventCouldConnectToAuth(EventAuthFailed evt)
		{
			BranoVex.Util.Debug.Log("#popup OnEventCouldConnectToAuth connection gave up");

			// A Facebook auth error on WebGL shows its own popup and leaves the state alone; every
			// other auth failure goes offline with the can't-connect message.
			if (Application.platform == RuntimePlatform.WebGLPlayer &&
				evt.Details == FB_AUTH_ERROR_STRING)
			{
				MonoSingleton<PopupManager>.Instance.ShowLostAuthenticationWithFacebookPopup();
			}
			else
			{
				OnConnectionGaveUp();
			}
		}

		private void OnConnectionGaveUp()
		{
			SetState(Calleza.Enums.GameState.OFFLINE);
			MonoSingleton<PopupManager>.Instance.ShowCantConnectPopup(LanguageManager.Instance.GetTextValue("GenericPopup_CantConnectMessage"));
		}

		[EventListener]
		void OnEventDisconnectedToMasterServer(EventCouldntConnectToMasterServer evt)
		{
			SetState(Calleza.Enums.GameState.OFFLINE);
		}

		[EventListener]
		void OnDisconnectedFromMasterServer(EventDisconnectedFromMasterServer evt)
		{
			SetState(Calleza.Enums.GameState.OFFLINE);
		}

		/// <summary>
		/// Switches the canvas back to camera mode without a state change or event.
		/// </summary>
		public void ChangeCanvasRenderModeToCamera()
		{
			mainCanvas.renderMode = UnityEngine.RenderMode.ScreenSpaceCamera;
		}
	}
}
