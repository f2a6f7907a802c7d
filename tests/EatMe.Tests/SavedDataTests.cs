using EatMe.Character;
using EatMe.Scripts.GameData;
using UnityEngine;
using Xunit;

namespace EatMe.Tests
{
	/// <summary>Saved data: the login dates are kept from the start, the selected fish when the application pauses.</summary>
	[Collection(GameFixture.COLLECTION)]
	public class SavedDataTests
	{
		[Fact]
		public void PauseSavesTheSelectedFishAndTheStartKeepsTheLoginDates()
		{
			Assert.True(PlayerPrefs.HasKey("FIRST_LOGIN"));
			Assert.NotEqual(default(System.DateTime), GameDataContainer.firstLoginDate);
			FishType selected = GameDataContainer.SelectedFish;
			GameDataContainer.SelectedFish = FishType.Shark;
			try
			{
				PlayerLoop.Pause(true);
				PlayerLoop.Pause(false);
				Assert.Equal((int)FishType.Shark, PlayerPrefs.GetInt("SELECTED_FISH"));
			}
			finally
			{
				GameDataContainer.SelectedFish = selected;
			}
		}
	}
}
