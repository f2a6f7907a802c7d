using System;
using System.Collections.Generic;
using System.Linq;
using BranoVex.Network;
using EatMe.Config;
using EatMe.FishCollection;
using EatMe.GameState;
using EatMe.Player;
using GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EatMe.Tests
{
	/// <summary>
	/// The program as the Player starts it (the same scene set-up), logged in as a guest through the server stand-in on
	/// loopback and shown the lobby. The game's services are process-wide singletons, so every job test shares this one
	/// program: use [Collection(GameFixture.COLLECTION)].
	/// </summary>
	public class GameFixture : IDisposable
	{
		public const string COLLECTION = "Game";

		public readonly GameServerStandIn Server = new GameServerStandIn();

		public GameFixture()
		{
			// The tests keep their saved data apart from the Player's, in a folder of their own.
			Environment.SetEnvironmentVariable("UNITY_DATA_PATH", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-player-tests"));
			PlayerLoop.Reset();
			PlayerLoop.RealTime = true;
			PlayerPrefs.DeleteAll();
			// What the game's server sends after login, as the server stand-in sends it.
			Server.AfterLogin.AddRange(System.IO.File.ReadAllLines(GameServerStandIn.StartDataFile));
			Server.Start(0, 0, 0);
			PlayerScene.Build();
			// The shipped config names the stand-in's default port; this one listens on a free port.
			ConfigService.Instance.Config.NetworkConfig.EnvData.Local.authUrl = Server.AuthUrl;
			Assert.True(RunUntil(() => State == Calleza.Enums.GameState.LOBBY && FishCollectionService.Instance.GetSelectedFish() != null, 30),
				"the program did not reach the lobby");
		}

		public Calleza.Enums.GameState State
		{
			get { return GameStateService.Instance.CurrentState; }
		}

		/// <summary>The lobby is shown and usable: connected to the master server, done loading, on a page.</summary>
		public bool InLobby
		{
			get
			{
				return State == Calleza.Enums.GameState.LOBBY && BranoVex.Network.Server.INSTANCE.IsMasterConnected()
					&& !LoadingController.Instance.isLoading
					&& EatMe.UI.Lobby_2_0.LobbyController.Instance.currentPage != Calleza.Enums.PageType.NONE;
			}
		}

		/// <summary>Taps a button as a player does: only an active, interactable one can be tapped.</summary>
		public static void Click(Button button)
		{
			Assert.True(button.IsActive() && button.IsInteractable(), button.name + " cannot be tapped");
			button.OnPointerClick(new PointerEventData(EventSystem.current));
		}

		/// <summary>What the job logs of the given types.</summary>
		public static List<string> Logged(Action job, params LogType[] types)
		{
			var logged = new List<string>();
			Application.LogCallback onLog = (text, stack, type) => { if (types.Contains(type)) logged.Add(text); };
			Application.logMessageReceived += onLog;
			try
			{
				job();
			}
			finally
			{
				Application.logMessageReceived -= onLog;
			}
			return logged;
		}

		/// <summary>A view's private field, as the editor links it.</summary>
		public static T Field<T>(object view, string name)
		{
			return (T)view.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view);
		}

		/// <summary>Runs frames (in real time, as the sockets need) until the condition holds or the time is up.</summary>
		public bool RunUntil(Func<bool> condition, float seconds = 10)
		{
			return PlayerLoop.RunUntil(condition, (int)(seconds / PlayerLoop.DeltaTime));
		}

		public void Dispose()
		{
			Server.Stop();
			BranoVex.Network.Server.INSTANCE.Disconnect(true);
			PlayerLoop.Reset();
			PlayerLoop.RealTime = false;
		}
	}

	[CollectionDefinition(GameFixture.COLLECTION)]
	public class GameCollection : ICollectionFixture<GameFixture>
	{
	}
}
