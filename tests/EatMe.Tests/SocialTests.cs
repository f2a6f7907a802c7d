using System;
using System.Linq;
using BranoVex.Network;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.UI.Lobby_2_0;
using GameServer;
using UnityEngine;
using Xunit;

namespace EatMe.Tests
{
	/// <summary>
	/// The jobs that reach outside services, through the game's own code as the lobby joins it, with the plug-in
	/// stand-ins answering as a device without accounts or ads: the free shells popup has no video to offer, and
	/// asking for one anyway grants nothing.
	/// </summary>
	[Collection(GameFixture.COLLECTION)]
	public class SocialTests : IDisposable
	{
		readonly GameFixture game;
		readonly GameServerStandIn server;

		public SocialTests(GameFixture game)
		{
			this.game = game;
			server = game.Server;
			Assert.True(game.RunUntil(() => game.State == Calleza.Enums.GameState.LOBBY && Server.INSTANCE.IsMasterConnected()
				&& !LoadingController.Instance.isLoading && LobbyController.Instance.currentPage != PageType.NONE), "not in the lobby");
		}

		public void Dispose()
		{
			if (PopupController<GetFreeShellPopupController>.Instance.isPopupShown)
				PopupController<GetFreeShellPopupController>.Instance.Hide();
		}

		[Fact]
		public void FreeShellsWithNoAdReadySaysSoAndGrantsNothing()
		{
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
			LobbyStartPlayPageView start = UnityEngine.Object.FindObjectOfType<LobbyStartPlayPageView>();
			Assert.NotNull(start);
			start.FreeShellButton.freeButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => PopupController<GetFreeShellPopupController>.Instance.isPopupShown), "no free shells popup");

			GetFreeShellPopupView view = UnityEngine.Object.FindObjectOfType<GetFreeShellPopupView>();
			Assert.False(view.VideoButton.interactable);
			Assert.Equal(SmartLocalization.LanguageManager.Instance.GetTextValue("Continue_NoVideoAvailable"), view.VideoText.text);

			// Asking anyway shows no ad (none is ready), closes the popup and sends no reward request.
			int sent = server.ReceivedPackets<CM_WATCHED_VIDEO>().Length;
			view.VideoButton.onClick.Invoke();

			Assert.False(PopupController<GetFreeShellPopupController>.Instance.isPopupShown);
			game.RunUntil(() => false, 0.5f);
			Assert.Equal(sent, server.ReceivedPackets<CM_WATCHED_VIDEO>().Length);
		}
	}
}
