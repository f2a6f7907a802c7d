using EatMe.UI.Lobby_2_0;
using Xunit;

namespace EatMe.Tests
{
	/// <summary>The start: the program as the Player builds it logs in as a guest and shows the lobby.</summary>
	[Collection(GameFixture.COLLECTION)]
	public class StartTests
	{
		readonly GameFixture game;

		public StartTests(GameFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void TheProgramStartsIntoTheLobby()
		{
			Assert.Equal(Calleza.Enums.GameState.LOBBY, game.State);
			Assert.True(game.RunUntil(() => LobbyController.Instance.IsLobbyShowing), "the lobby is not shown");
		}
	}
}
